/*
 * Each test builds its own Command, textParser call, itemVal or MemDB and checks its output
 * directly, so no test depends on another's state or on any configuration on disk.
 */
using System;
using System.Collections;
using System.Xml;
using Common;
using CommonDB;
using Xunit;

namespace Tests
{
	// Rules of Common and CommonDB that the PrintMate, parsers, queues and grids rest on.
	public class CommonTests
	{
		[Fact]
		public void CommandPacketStartsWithCodeAndAddsHighByteFirst()
		{
			Command c = new Command(Command.CMD_SET_PROPERTY);
			c.Add(Command.PROP_HOPPER2);
			c.Add((short)-2);
			c.Add((ushort)0x1234);
			// A short of -2 is 0xFFFE in two's complement and arrives as FF FE; 0x1234 arrives as
			// 12 34, so both values go high byte first.
			Assert.Equal(new byte[] { 0x1D, 0x02, 0xFF, 0xFE, 0x12, 0x34 }, c.buffer);
		}

		[Fact]
		public void PropertySignedAndMoveListsDifferOnlyByBackOffsets()
		{
			Assert.True(Command.IsPropertySigned(Command.PROP_BACKOFFSET_OUTLET1));
			Assert.False(Command.IsPropertyAMove(Command.PROP_BACKOFFSET_OUTLET1));
			Assert.True(Command.IsPropertyAMove(Command.PROP_HOPPER12));
			Assert.False(Command.IsPropertySigned(Command.PROP_PAUSE_CLAMP_ON));
		}

		[Fact]
		public void TextParserSplitsKeepingEmptyFieldsAndJoinsBack()
		{
			// "a~~b~" gives four fields: the empty one between the two delimiters and the empty
			// one after the last are both kept, while an empty input gives none.
			ArrayList a = textParser.ToArray("a~~b~", textParser.delimRecord);
			Assert.Equal(new object[] { "a", "", "b", "" }, a.ToArray());
			Assert.Empty(textParser.ToArray("", "|"));
			Assert.Equal("a,b", textParser.FromArray(textParser.ToArrayCSV("\"a\",\"b\""), ","));
			Assert.Equal("x<34>y<44>", textParser.Encode("x\"y'"));
			// Decode must undo Encode exactly, so the quote and apostrophe survive a round trip.
			Assert.Equal("x\"y'", textParser.Decode(textParser.Encode("x\"y'")));
		}

		[Fact]
		public void ItemValKeepsNamesUniqueAndParsesPairs()
		{
			itemVal iv = new itemVal();
			iv.Add("Template", "t1");
			// The second Add under the same name replaces the first, so the count below is 2, not
			// 3.
			iv.Add("Template", "t2");
			// The name ends at the first '=', so the value keeps the rest, "a=b".
			iv.AddItem("Code=a=b");
			Assert.Equal(2, iv.Count());
			Assert.Equal("t2", iv.GetVal("Template"));
			Assert.Equal("a=b", iv.GetVal("Code"));
			Assert.Equal("t2/a=b", iv.ConvertIDsToValues("{Template}/{Code}"));

			// fromString replaces the earlier content; of the three pairs given, only "1=x"
			// remains.
			iv.fromString("1=x~2=y=z~3");
			Assert.Equal("1=x", iv.toString());
			Assert.Null(iv.GetVal("1", typeof(int)));
		}

		[Fact]
		public void ItemValXmlRoundTripKeepsNumericNames()
		{
			itemVal iv = new itemVal();
			iv.Add(12, "twelve");
			iv.Add("name", "v");
			XmlDocument xd = new XmlDocument();
			xd.LoadXml(iv.ToXML());
			itemVal back = new itemVal();
			back.FromXML(xd.DocumentElement);
			Assert.Equal("12=twelve~name=v", back.toString());

			itemVal lang = new itemVal();
			lang.Add("A1 Add", "Add");
			xd.LoadXml(lang.ToXMLLanguage());
			back.FromXMLLanguage(xd.DocumentElement);
			Assert.Equal("Add", back.GetVal("A1 Add"));
		}

		[Fact]
		public void MemDBHiddenValuesFollowInsertedRowsAndClear()
		{
			MemDB db = new MemDB();
			db.AddColumn("Template", typeof(string));
			db.AddColumn("Qty", typeof(int));
			db.OpenAddRow(); db.AddRowVal(0, "t1"); db.AddRowVal("Qty", "1"); db.CloseAddRow(); db.AddRowHiddenVal("h1"); db.AddRowKey("k1");
			// CloseAddRowTop puts this row first, so h1 moves to index 1; a row index past the end
			// reads as "".
			db.OpenAddRow(); db.AddRowVal(0, "t0"); db.AddRowVal("Qty", "2"); db.CloseAddRowTop(); db.AddRowHiddenValIndex("h0", 0);
			Assert.Equal("t0", db.GetFieldStringVal(0, 0));
			Assert.Equal("h0", db.GetHiddenVal(0));
			Assert.Equal("h1", db.GetHiddenVal(1));
			Assert.Equal("", db.GetHiddenVal(2));
			Assert.Equal("1", db.GetValOfInCol("t1", "Template", "Qty"));
			// ClearRows removes the hidden and key values along with the rows.
			db.ClearRows();
			Assert.Equal(0, db.GetRowCount());
			Assert.Equal("", db.GetHiddenVal(0));
			Assert.Equal("", db.GetKeyVal(0));
		}
	}
}
