/*
 * Builds byte-array commands for a controller and helps Windows Forms code find controls. A
 * Command starts with a one-byte opcode, and bytes or 16-bit values are appended after it. The
 * constants supply the opcodes, the status codes, the module sub-codes, the axis numbers and the
 * property offsets used in those commands. Two static lookups sort property offsets by kind.
 * LMControls searches a control tree depth-first, either by name or by reference, and reads or
 * writes a TextBox found that way.
 */
using System;
using System.Windows.Forms;

namespace Common
{
	public class Command
	{
		/// <summary>
		/// The opcode is always at index 0 and appended data follows it in call order. Each Add
		/// replaces this array with a new, longer one, so a reference taken earlier does not see
		/// later additions.
		/// </summary>
		public byte[] buffer;

		/// <summary>
		/// Opcodes placed in buffer[0] by the constructor.
		/// </summary>
		public const byte CMD_MOVE_TO_HOPPER = 0x11;
		public const byte CMD_RESET_HOPPER   = 0x12;
		public const byte CMD_BUZZER_ON      = 0x13;
		public const byte CMD_BUZZER_OFF     = 0x14;
		public const byte CMD_GET_UPSTATUS   = 0x15;
		public const byte CMD_HOPPER_CALIBRATE = 0x16;

		public const byte CMD_GET_BUSY        = 0x17;
		public const byte CMD_RESET_AXIS      = 0x18;
		public const byte CMD_STEP_AXIS       = 0x19;
		public const byte CMD_IS_ALL_IDLE     = 0x1A;
		public const byte CMD_SET_OFFSET      = 0x1B;
		public const byte CMD_GET_OFFSET      = 0x1C;
		public const byte CMD_SET_PROPERTY    = 0x1D;
		public const byte CMD_GET_PROPERTY    = 0x1E;
		public const byte CMD_MOVE_TO         = 0x1F;
		public const byte CMD_PROGRAM_MODULE  = 0x20;
		public const byte CMD_GET_AXIS_VERSION  = 0x24;
		public const byte CMD_DO_PRINTHEAD_TEST   = 0x25;
		public const byte CMD_PRINT_COMPLETE   = 0x26;
		public const byte CMD_PRINT_START   = 0x27;
		public const byte CMD_MOVE_TO_TRANSIT   = 0x28;
		public const byte CMD_SET_STRING   = 0x29;
		public const byte CMD_GET_STRING   = 0x2A;
		public const byte CMD_RUN_ENCODER   = 0x2B;
		public const byte CMD_STOP_PRINTING   = 0x2C;


		public const byte CMD_WRITE_ID        = 0x2D;
		public const byte CMD_READ_ID         = 0x2E;

		public const byte CMD_INIT_MACHINE    = 0x2F;

		public const byte CMD_GET_BIG_VERSION = 0x30;

		public const byte CMD_PRINTER_RESET	 = 0x31;

		public const byte CMD_SET_NEXT_HOPPER	 = 0x32;

		public const byte CMD_SET_CLAMP        = 0x33;

		public const byte CMD_SET_SPEED        = 0x34;

		public const byte CMD_INDEX_COLLECTION = 0x35;

		public const byte CMD_AXIS_SOFT_RESET = 0x36;

		public const byte CMD_EJECT_COLLECTION = 0x37;
		public const byte CMD_FINISH_CASSETTE_PRINT = 0x38;
		public const byte CMD_RESET_XY = 0x39;
		public const byte CMD_SET_PRINTHEAD_HEATER = 0x3A;
		public const byte CMD_SET_PRE_HEATER = 0x3B;
		public const byte CMD_DISPLAY_READY = 0x3C;

		public const byte CMD_LED_ON			= 0x41;
		public const byte CMD_LED_OFF			= 0x42;

		public const byte CMD_READ_PMEM       = 0x43;
		public const byte CMD_PROGAM_CODE     = 0x44;
		public const byte CMD_INIT_APP        = 0x45;

		public const byte CMD_GET_BOOT_VERSION= 0x46;
		public const byte CMD_GOTO_BOOTSTRAP  = 0x47;

		public const byte CMD_GET_APPLICATION_TYPE     = 0x5D;

		public const byte CMD_GET_APPLICATION_VERSION = 0x5E;

		/// <summary>
		/// Status codes, each one byte; every code from 0x01 to 0x0D is assigned.
		/// </summary>
		public const byte STATUS_OK                   = 0x01;
		public const byte STATUS_NO_CASSETTE          = 0x02;
		public const byte STATUS_ERROR_CONVEYOR       = 0x03;
		public const byte STATUS_ERROR_PRINT_HEAD_Y   = 0x04;
		public const byte STATUS_ERROR_PRINT_HEAD_X   = 0x05;
		public const byte STATUS_ERROR_ROTARY         = 0x06;
		public const byte STATUS_ERROR_TAPE           = 0x07;
		public const byte STATUS_ERROR_DISPENSE_ARM   = 0x08;
		public const byte STATUS_ERROR_DISPENSE_ROTARY= 0x09;
		public const byte STATUS_ERROR_MOTOR_AXIS1    = 0x0A;
		public const byte STATUS_ERROR_MOTOR_AXIS2    = 0x0B;
		public const byte STATUS_ERROR_TRANSIT_LOCK_ON = 0x0C;
		public const byte STATUS_ERROR_MOTOR_CLAMP = 0x0D;

		/// <summary>
		/// These values overlap the opcode range: MODULE_GET_VERSION and CMD_GET_AXIS_VERSION are
		/// both 0x24, so a byte alone does not show which set it belongs to.
		/// </summary>
		public const byte MODULE_GOTO_APP = 0x21;
		public const byte MODULE_WRITE_BLOCK = 0x22;
		public const byte MODULE_READ_BLOCK = 0x23;
		public const byte MODULE_GET_VERSION = 0x24;


		//When a command is sent, 0 is the generic-id, 1 is an axis number, PMEM page number etc.
		public const byte AXIS_CONVEYOR         = 0x00;
		public const byte AXIS_PRINT_HEAD_Y     = 0x01;
		public const byte AXIS_PRINT_HEAD_X     = 0x02;
		public const byte AXIS_FLIP_OVER        = 0x03;
		public const byte AXIS_TAPE             = 0x04;
		public const byte AXIS_DISPENSE_ARM     = 0x05;
		public const byte AXIS_DISPENSE_ROTARY  = 0x06;
		public const byte AXIS_AXIS1            = 0x07;
		public const byte AXIS_AXIS2            = 0x08;
		public const byte AXIS_CLAMP            = 0x09;



		/// <summary>
		/// Property identifiers are byte offsets into a property area. The trailing comments show
		/// most properties as two-byte values, so each constant is the first byte of its pair, and
		/// the next property starts two bytes later. For example, PROP_HOPPER3 = 0x04 covers bytes
		/// 4 and 5. PROP_COLLECTION_PRESENT and PROP_CLAMP_MODE are listed as one byte, yet the
		/// next offset still skips two.
		/// </summary>
		public const byte PROP_HOPPER1          = 0x00;	 // 0..1
		public const byte PROP_HOPPER2          = 0x02;  // 2..3
		public const byte PROP_HOPPER3          = 0x04;  // 4..5
		public const byte PROP_HOPPER4          = 0x06;  // 6..7
		public const byte PROP_HOPPER5          = 0x08;  // 8..9
		public const byte PROP_HOPPER6			= 0x0A;  // 10..11
		public const byte PROP_HOPPER7			= 0x0C;	 // 12..13
		public const byte PROP_HOPPER8			= 0x0E;  // 14..15

		public const byte PROP_HOPPER9			= 0x10;	 // 16..17
		public const byte PROP_HOPPER10			= 0x12;  // 18..19
		public const byte PROP_HOPPER11			= 0x14;  // 20..21
		public const byte PROP_HOPPER12			= 0x16;  // 22..23

		public const byte PROP_PAUSE_PRE_HEAT			= 0x18;  // 24..25
		public const byte PROP_MOVE_X_OVERSHOOT         = 0x1A;	 // 26..27
		public const byte PROP_MOVE_X_START				= 0x1C;	 // 28..29
		public const byte PROP_MOVE_Y_START				= 0x1E;	 // 30..31
		public const byte PROP_MOVE_DISPENSE_START		= 0x20;	 // 32..33
		public const byte PROP_MOVE_DISPENSE_EJECT		= 0x22;	 // 34..35
		public const byte PROP_MOVE_CASSETTE_TO_SWITCH	= 0x24;  // 36..37
		public const byte PROP_PAUSE_CASSETTE_TO_HEATER	= 0x26;  // 38..39
		public const byte PROP_MOVE_OUTLET1_POS			= 0x28;  // 40..41  // position for getting cassette ready for print start
		public const byte PROP_MOVE_OUTLET2_POS			= 0x2A;  // 42..43  // position for dispensing cassette
		public const byte PROP_MOVE_OUTLET3_POS			= 0x2C;  // 44..45
		public const byte PROP_MOVE_FOL_OUTLET1_POS		= 0x2E;  // 46..47
		public const byte PROP_MOVE_FOL_OUTLET2_POS		= 0x30;  // 48..49
		public const byte PROP_MOVE_FOL_OUTLET3_POS		= 0x32;  // 50..51
		public const byte PROP_MOVE_PRINT_POS			= 0x34;  // 52..53
		public const byte PROP_MOVE_FOU_OUTLET1_POS		= 0x36;  // 54..55
		public const byte PROP_MOVE_FOU_OUTLET2_POS		= 0x38;  // 56..57
		public const byte PROP_MOVE_FOU_OUTLET3_POS		= 0x3A;  // 58..59
		public const byte PROP_PAUSE_CASSETTE_EXIT		= 0x3C;  // 60..61
		public const byte PROP_PAUSE_PRINT_PIN_ON		= 0x3E;  // 62..63
		public const byte PROP_PAUSE_PRINT_MOTOR_SETTLE = 0x40;  // 64..65
		public const byte PROP_TRANSIT_BOLT_X			= 0x42;  // 66..67
		public const byte PROP_TRANSIT_BOLT_Y			= 0x44;  // 68..69
		public const byte PROP_PAUSE_PRINT_PIN_OFF		= 0x46;  // 70..71
		public const byte PROP_PIN_HIT_COUNT			= 0x48;  // 72..73
		public const byte PROP_TAPE_ENCODER_COUNT		= 0x4A;  // 74..75
		public const byte PROP_FAST_X_DELAY 			= 0x4C;  // 76..77
		public const byte PROP_PAUSE_OUT1_START_NEXT 	= 0x4E;  // 78..79
		public const byte PROP_PAUSE_OUT2_START_NEXT 	= 0x50;  // 80..81
		public const byte PROP_PAUSE_OUT3_START_NEXT 	= 0x52;  // 82..83
		public const byte PROP_PAUSE_FLIPOVER_CLEAR_BELT	= 0x54;  // 84..85
		public const byte PROP_HOPPER_NUMBER 			= 0x56;  // 86..87
		public const byte PROP_BELT_SPEED_TOP 			= 0x58;  // 88..89
		public const byte PROP_BELT_SPEED_HIGH			= 0x5A;  // 90..91

		public const byte PROP_RACK1_OFFSET				= 0x5C;  // 92..93
		public const byte PROP_RACK2_OFFSET				= 0x5E;  // 94..95
		public const byte PROP_COLLECTION_PRESENT		= 0x60;  // 96
		public const byte PROP_MOVE_SECOND_LINE_Y		= 0x62;	 // 98..99 Second line for cassette size 112
		public const byte PROP_MOVE_FROM_SWITCH			= 0x64;	 // 100..101

		public const byte PROP_MOVE_TO_PRINT_SPEED		= 0x66;	 // 102..103
		public const byte PROP_BACKOFFSET_OUTLET1		= 0x68;	 // 104..105
		public const byte PROP_BACKOFFSET_OUTLET2		= 0x6A;	 // 106..107

		public const byte PROP_CLAMP_TYPE1_OVERTRAVEL		= 0x6C;	 // 108..109
		public const byte PROP_CLAMP_TYPE2_OVERTRAVEL		= 0x6E;	 // 110..111
		public const byte PROP_CLAMP_TYPE1_OFFSET		= 0x70;	 // 112..113
		public const byte PROP_CLAMP_TYPE2_OFFSET		= 0x72;	 // 114..115
		public const byte PROP_CLAMP_MODE			= 0x74;	 // 116
		public const byte PROP_PAUSE_CLAMP_POST_RELEASE = 0x76;	// 118..119
		public const byte PROP_PAUSE_CLAMP_ON = 0x78; // 120..121



		/// <summary>
		/// MAX_PROP is the highest property offset, 0x78 (120), so a two-byte value there ends at
		/// byte 121. A new property added after it needs this updated.
		/// </summary>
		public const byte MAX_PROP           = PROP_PAUSE_CLAMP_ON;
		public const int COMMAND_WAIT_MILLIS_1S = 1000;	// timeout of one second for SendCommandReturnByte

		/// <summary>
		/// Returns true only for the listed properties: the hopper values, the move and outlet
		/// positions, the transit bolts, the rack offsets, the second-line and from-switch moves,
		/// the back offsets and the clamp overtravel and offset values. Pauses, counts, speeds, the
		/// hopper number, the collection flag, the clamp mode and any byte not listed, including
		/// odd offsets such as 0x01, all reach default and return false.
		/// </summary>
		public static bool IsPropertySigned(byte p)
		{
			bool rc = false;
			switch (p)
			{
				case PROP_HOPPER1:
				case PROP_HOPPER2:
				case PROP_HOPPER3:
				case PROP_HOPPER4:
				case PROP_HOPPER5:
				case PROP_HOPPER6:
				case PROP_HOPPER7:
				case PROP_HOPPER8:
				case PROP_HOPPER9:
				case PROP_HOPPER10:
				case PROP_HOPPER11:
				case PROP_HOPPER12:

					
				case PROP_MOVE_X_OVERSHOOT:
				case PROP_MOVE_X_START:
				case PROP_MOVE_Y_START:
				case PROP_MOVE_DISPENSE_START:
				case PROP_MOVE_DISPENSE_EJECT:
				case PROP_MOVE_CASSETTE_TO_SWITCH:
				case PROP_MOVE_OUTLET1_POS:		// position for getting cassette ready for print start
				case PROP_MOVE_OUTLET2_POS:		// position for dispensing cassette
				case PROP_MOVE_OUTLET3_POS:
				case PROP_MOVE_FOL_OUTLET1_POS:
				case PROP_MOVE_FOL_OUTLET2_POS:
				case PROP_MOVE_FOL_OUTLET3_POS:
				case PROP_MOVE_PRINT_POS:
				case PROP_MOVE_FOU_OUTLET1_POS:
				case PROP_MOVE_FOU_OUTLET2_POS:
				case PROP_MOVE_FOU_OUTLET3_POS:

				case PROP_TRANSIT_BOLT_X:
				case PROP_TRANSIT_BOLT_Y:
				case PROP_RACK1_OFFSET:
				case PROP_RACK2_OFFSET:
				case PROP_MOVE_SECOND_LINE_Y:
				case PROP_MOVE_FROM_SWITCH:
				case PROP_BACKOFFSET_OUTLET1:
				case PROP_BACKOFFSET_OUTLET2:
				case PROP_CLAMP_TYPE1_OVERTRAVEL:
				case PROP_CLAMP_TYPE2_OVERTRAVEL:
				case PROP_CLAMP_TYPE1_OFFSET:
				case PROP_CLAMP_TYPE2_OFFSET:
					rc = true;
					break;
				default:
					break;
			}

			return rc;
		}

		/// <summary>
		/// Uses the same case list as IsPropertySigned, except for PROP_BACKOFFSET_OUTLET1 and
		/// PROP_BACKOFFSET_OUTLET2. Those two are signed but not moves, so a caller can get true
		/// from IsPropertySigned and false here for the same property. Any value not listed returns
		/// false.
		/// </summary>
		public static bool IsPropertyAMove(byte p)
		{
			bool rc = false;
			switch (p)
			{
				case PROP_HOPPER1:
				case PROP_HOPPER2:
				case PROP_HOPPER3:
				case PROP_HOPPER4:
				case PROP_HOPPER5:
				case PROP_HOPPER6:
				case PROP_HOPPER7:
				case PROP_HOPPER8:
				case PROP_HOPPER9:
				case PROP_HOPPER10:
				case PROP_HOPPER11:
				case PROP_HOPPER12:
					
				case PROP_MOVE_X_OVERSHOOT:
				case PROP_MOVE_X_START:
				case PROP_MOVE_Y_START:
				case PROP_MOVE_DISPENSE_START:
				case PROP_MOVE_DISPENSE_EJECT:
				case PROP_MOVE_CASSETTE_TO_SWITCH:
				case PROP_MOVE_OUTLET1_POS:		// position for getting cassette ready for print start
				case PROP_MOVE_OUTLET2_POS:		// position for dispensing cassette
				case PROP_MOVE_OUTLET3_POS:
				case PROP_MOVE_FOL_OUTLET1_POS:
				case PROP_MOVE_FOL_OUTLET2_POS:
				case PROP_MOVE_FOL_OUTLET3_POS:
				case PROP_MOVE_PRINT_POS:
				case PROP_MOVE_FOU_OUTLET1_POS:
				case PROP_MOVE_FOU_OUTLET2_POS:
				case PROP_MOVE_FOU_OUTLET3_POS:

				case PROP_TRANSIT_BOLT_X:
				case PROP_TRANSIT_BOLT_Y:
				case PROP_RACK1_OFFSET:
				case PROP_RACK2_OFFSET:
				case PROP_MOVE_SECOND_LINE_Y:
				case PROP_MOVE_FROM_SWITCH:
				case PROP_CLAMP_TYPE1_OVERTRAVEL:
				case PROP_CLAMP_TYPE2_OVERTRAVEL:
				case PROP_CLAMP_TYPE1_OFFSET:
				case PROP_CLAMP_TYPE2_OFFSET:
					rc = true;
					break;
				default:
					break;
			}

			return rc;
		}


		/// <summary>
		/// Every command starts as a single byte holding the opcode, so a command with no arguments
		/// is already complete.
		/// </summary>
		public Command(byte command)
		{
			buffer = new byte[1];
			buffer[0] = command;
		}

		/// <summary>
		/// Makes an array one byte longer, copies the old bytes into it and puts b last. The cost
		/// grows with the buffer length on every call. For example, [0x1B] followed by Add(0x05)
		/// gives [0x1B, 0x05].
		/// </summary>
		public void Add(byte b)
		{
			// offset is the new length, and offset-1 is the index of the appended byte.
			int offset = buffer.Length+1;
			byte[] newbuf = new byte[offset];
			buffer.CopyTo(newbuf,0);
			newbuf[offset-1] = b;
			buffer = newbuf;
		}

		/// <summary>
		/// Writes the value big-endian, high byte first. The &amp; 0xFF keeps each argument in
		/// 0..255, so Convert.ToByte does not throw for negatives. For example, -2 (0xFFFE) shifts
		/// right to -1, which masks to 0xFF; the low part is 0xFE; so the buffer gains 0xFF, 0xFE.
		/// </summary>
		public void Add(short s)
		{
			Add(Convert.ToByte((s >> 8) & 0xFF));
			Add(Convert.ToByte(s & 0xFF));
		}

		/// <summary>
		/// Same big-endian order for unsigned values. For example, 1000 (0x03E8) appends 0x03 and
		/// then 0xE8.
		/// </summary>
		public void Add(ushort us)
		{
			Add(Convert.ToByte((us >> 8) & 0xFF));
			Add(Convert.ToByte(us & 0xFF));
		}


	}

	public class LMControls
	{
		/// <summary>
		/// Depth-first search that checks the root first, then each child's subtree in Controls
		/// order. It returns the first control whose Name equals name, or null if none matches.
		/// searchctl itself must not be null, because its Name and Controls are read right away.
		/// </summary>
		public Control GetControl(Control searchctl, string name)
		{
			if (searchctl.Name == name) return searchctl;
			for (int i=0;i<searchctl.Controls.Count; i++)
			{
				Control ctl = GetControl(searchctl.Controls[i], name);
				if (ctl != null) return ctl;
			}
			return null;
		}

		/// <summary>
		/// Same traversal as the name search, but == on an object operand compares references. It
		/// returns the matching control only if ctl is somewhere in the tree, otherwise null.
		/// </summary>
		public Control GetControl(Control searchctl, object ctl)
		{
			if (searchctl == ctl) return searchctl;
			for (int i=0;i<searchctl.Controls.Count; i++)
			{
				Control tctl = GetControl(searchctl.Controls[i], ctl);
				if (tctl != null) return tctl;
			}
			return null;
		}

		public static void AddTextBox(Control ctl, string name, bool readOnly, int width)
		{
			
		}
		
		/// <summary>
		/// The cast to TextBox throws InvalidCastException when the first control with this name is
		/// some other type. If no control has the name, nothing is changed.
		/// </summary>
		public void SetTextBoxText(Control ctl, string name, string val)
		{
			TextBox textBox = (TextBox)GetControl(ctl, name);
			if (textBox != null) textBox.Text = val;
		}

		/// <summary>
		/// Returns an empty string rather than null when no control has the name. A non-TextBox
		/// match throws on the cast, the same as in SetTextBoxText.
		/// </summary>
		public string GetTextBoxText(Control ctl, string name)
		{
			TextBox textBox = (TextBox)GetControl(ctl, name);
			if (textBox != null) return textBox.Text;
			return "";
		}
	}

}
