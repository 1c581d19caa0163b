/*
 * A processor step that tests an incoming string and replaces it with an output chosen by the
 * result. Process compares either the text or a number (the string's length or the parsed value)
 * with the configured Value, using the chosen comparison. It then writes "True"/"False", a user
 * value, or the unchanged value back into the ref string. The string properties are saved to and
 * loaded from a "processor" XML element. The nested StringConverter classes give the property grid
 * drop-down lists for the choice-type properties.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

namespace ObjectCollections
{
    public class ProcessorTest : Processor
    {
        public const string TESTTYPE_LESS_THAN = "LessThan";
        public const string TESTTYPE_EQUAL_TO = "EqualTo";
        public const string TESTTYPE_NOT_EQUAL_TO = "NotEqualTo";
        public const string TESTTYPE_GREATER_THAN = "GreaterThan";

        public const string VALUE_TYPE_LENGTH = "Length";
        public const string VALUE_TYPE_TEXT = "Text";
        public const string VALUE_TYPE_NUMBER = "Number";

        /// <summary>
        /// OUTPUT_IF_TRUE_VALUE and OUTPUT_IF_FALSE_VALUE have the same text, and Process has no
        /// case for them. Choosing either one leaves the processed value as it is.
        /// </summary>
        public const string OUTPUT_IF_TRUE_VALUE = "Processor value";
        public const string OUTPUT_IF_TRUE_TRUE = "value=True";
        public const string OUTPUT_IF_TRUE_USER = "UserValue";

        public const string OUTPUT_IF_FALSE_VALUE = "Processor value";
        public const string OUTPUT_IF_FALSE_FALSE = "value=False";
        public const string OUTPUT_IF_FALSE_USER = "UserValue";
        
        /// <summary>
        /// Compared with the OUTPUT_IF_TRUE_* constants in Process. Any other text falls through
        /// and leaves the value unchanged.
        /// </summary>
        private string ifTrue = "";
        [Category("Output")]
        [Description("Determines what this processor outputs if True.")]
        [TypeConverter(typeof(IfTrueConverter))]
        public string IfTrue
        {
            get
            {
                return ifTrue;
            }
            set
            {
                ifTrue = value;
            }
        }

        private string ifFalse = "";
        [Category("Output")]
        [TypeConverter(typeof(IfFalseConverter))]
        [Description("Determines what this processor outputs if False.")]
        public string IfFalse
        {
            get
            {
                return ifFalse;
            }
            set
            {
                ifFalse = value;
            }
        }


        private string userValueTrue = "";
        [Category("Output")]
        [Description("Value output if True and UserValue selected")]
        public string UserValueTrue
        {
            get
            {
                return userValueTrue;
            }
            set
            {
                userValueTrue = value;
            }
        }


        private string userValueFalse = "";
        [Description("Value output if False and UserValue selected")]
        [Category("Output")]
        public string UserValueFalse
        {
            get
            {
                return userValueFalse;
            }
            set
            {
                userValueFalse = value;
            }
        }


        /// <summary>
        /// Must equal one of the TESTTYPE_* constants. Any other value makes every test false, so
        /// the IfFalse output is used.
        /// </summary>
        private string testType = "";
        [TypeConverter(typeof(TestTypeConverter))]
        [Description("The test type to apply to the processors value.")]
        public string TestType
        {
            get
            {
                return testType;
            }
            set
            {
                testType = value;
            }
        }


        /// <summary>
        /// Chooses which branch of Process runs. A value that matches none of the VALUE_TYPE_*
        /// constants makes Process clear the string and return false.
        /// </summary>
        private string valueType = "";
        [TypeConverter(typeof(ValueTypeConverter))]
        [Description("The type of the processors value used in this test.")]
        public string ValueType
        {
            get
            {
                return valueType;
            }
            set
            {
                valueType = value;
            }
        }

        /// <summary>
        /// Kept as text. For Length and Number it must parse as a float, or the test is not run.
        /// </summary>
        private string testValue = "";
        [Description("Value used in the test.")]
        public string Value
        {
            get
            {
                return testValue ;
            }
            set
            {
                testValue = value;
            }
        }

        /// <summary>
        /// The fixed size comes first in the base call. The defaults set up an "is length equal to
        /// 0" test that outputs "True"/"False".
        /// </summary>
        public ProcessorTest()
            : base(200, 45)
        {
            type = "Test";
            IfTrue = OUTPUT_IF_TRUE_TRUE;
            IfFalse = OUTPUT_IF_FALSE_FALSE;
            UserValueTrue = "";
            UserValueFalse = "";
            TestType = TESTTYPE_EQUAL_TO;
            ValueType = VALUE_TYPE_LENGTH;
            Value = "0";
        }

        /// <summary>
        /// Each property is written as a child element of "processor", then type, then the base
        /// fields are added to the same element.
        /// </summary>
        public override void ToXML(ref XmlDocument xd, ref XmlNode _xn)
        {
            XmlNode pNode = xd.CreateNode(XmlNodeType.Element, "processor", "");
            _xn.AppendChild(pNode);
            
            XmlNode thisNode = null;

            thisNode = xd.CreateNode(XmlNodeType.Element, "ifTrue", "");
            thisNode.InnerText = IfTrue;
            pNode.AppendChild(thisNode);

            thisNode = xd.CreateNode(XmlNodeType.Element, "ifFalse", "");
            thisNode.InnerText = IfFalse;
            pNode.AppendChild(thisNode);

            thisNode = xd.CreateNode(XmlNodeType.Element, "userValueTrue", "");
            thisNode.InnerText = UserValueTrue;
            pNode.AppendChild(thisNode);

            thisNode = xd.CreateNode(XmlNodeType.Element, "userValueFalse", "");
            thisNode.InnerText = UserValueFalse;
            pNode.AppendChild(thisNode);

            thisNode = xd.CreateNode(XmlNodeType.Element, "testType", "");
            thisNode.InnerText = TestType;
            pNode.AppendChild(thisNode);

            thisNode = xd.CreateNode(XmlNodeType.Element, "valueType", "");
            thisNode.InnerText = ValueType;
            pNode.AppendChild(thisNode);

            thisNode = xd.CreateNode(XmlNodeType.Element, "value", "");
            thisNode.InnerText = Value;
            pNode.AppendChild(thisNode);

            thisNode = xd.CreateNode(XmlNodeType.Element, "type", "");
            thisNode.InnerText = type;
            pNode.AppendChild(thisNode);

            base.ToXML(ref xd, ref pNode);
        }

        /// <summary>
        /// Only the field initialisers apply here, not the defaults of the parameterless
        /// constructor. A missing element leaves its property empty. For example, a missing
        /// testType makes every comparison false. The stored "type" element is not read back, since
        /// type is always set to "Test".
        /// </summary>
        public ProcessorTest(XmlNode processor): base(200, 45, processor)
        {
            type = "Test";
            foreach (XmlNode thisNode in processor.ChildNodes)
            {
                switch (thisNode.Name)
                {
                    case "ifTrue":
                        IfTrue = thisNode.InnerText;
                        break;
                    case "ifFalse":
                        IfFalse = thisNode.InnerText;
                        break;
                    case "userValueTrue":
                        UserValueTrue = thisNode.InnerText;
                        break;
                    case "userValueFalse":
                        UserValueFalse = thisNode.InnerText;
                        break;
                    case "testType":
                        TestType = thisNode.InnerText;
                        break;
                    case "valueType":
                        ValueType = thisNode.InnerText;
                        break;
                    case "value":
                        Value = thisNode.InnerText;
                        break;
                }
            }
        }

        /// <summary>
        /// Reports whether s parses as a float. On failure f keeps whatever it held before.
        /// float.Parse uses the current culture.
        /// </summary>
        public bool GetVal(string s, ref float f)
        {
            try
            {
                f = float.Parse(s);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true when the test could be run. In that case s holds the chosen output.
        /// Otherwise s is set to empty and the method returns false.
        /// </summary>
        public override bool Process(ref string s)
        {
            bool exec = false;
            bool ret = false;
            float i, j;
            int k;

            switch (valueType)
            {
                case VALUE_TYPE_LENGTH:
                case VALUE_TYPE_NUMBER:
                    // In Length mode the input is replaced by its length before comparing. For
                    // example, "ABCDE" with GreaterThan and Value "3" becomes "5", 5 > 3 is true,
                    // and with IfTrue at "value=True" the output is "True". With "Processor value"
                    // the output would be "5", not the original text.
                    if (valueType == VALUE_TYPE_LENGTH)
                        s = s.Length.ToString();

                    i = j = 0;
                    // Both sides must parse. If either fails, exec stays false and the step
                    // reports failure rather than a false result.
                    if (GetVal(s, ref i) && GetVal(testValue, ref j))
                    {
                        exec = true;

                        switch (testType)
                        {
                            case TESTTYPE_LESS_THAN:
                                if (i < j) ret = true;
                                break;
                            case TESTTYPE_EQUAL_TO:
                                if (i == j) ret = true;
                                break;
                            case TESTTYPE_NOT_EQUAL_TO:
                                if (i != j) ret = true;
                                break;
                            case TESTTYPE_GREATER_THAN:
                                if (i > j) ret = true;
                                break;
                        }
                    }
                    break;
                case VALUE_TYPE_TEXT:
                    exec = true;
                    // string.CompareTo is culture-sensitive, so LessThan and GreaterThan follow
                    // culture ordering, not ordinal order.
                    k = s.CompareTo(testValue);
                    switch (testType)
                    {
                        case TESTTYPE_LESS_THAN:
                            if (k < 0) ret = true;
                            break;
                        case TESTTYPE_EQUAL_TO:
                            if (k == 0) ret = true;
                            break;
                        case TESTTYPE_NOT_EQUAL_TO:
                            if (k != 0) ret = true;
                            break;
                        case TESTTYPE_GREATER_THAN:
                            if (k > 0) ret = true;
                            break;
                    }
                    break;
            }

            if (exec)
            {
                if (ret)
                {
                    switch (ifTrue)
                    {
                        case OUTPUT_IF_TRUE_TRUE:
                            s = "True";
                            break;
                        case OUTPUT_IF_TRUE_USER:
                            s = userValueTrue;
                            break;
                    }
                }
                else
                {
                    switch (ifFalse)
                    {
                        case OUTPUT_IF_FALSE_FALSE:
                            s = "False";
                            break;
                        case OUTPUT_IF_FALSE_USER:
                            s = userValueFalse;
                            break;
                    }
                }

                // The display box is only updated once the base's created flag is set. Gray marks
                // a test that ran, salmon marks a failure.
                if (created)
                {
                    txtValue.Text = s;
                    txtValue.BackColor = Color.DarkGray;
                }
                return true;
            }
            else
            { 
                s = "";

                if (created)
                {
                    txtValue.Text = s;
                    txtValue.BackColor = Color.Salmon;
                }
                return false;
            }
        }

        /// <summary>
        /// Gives the grid a fixed drop-down of the four TESTTYPE_* values. Exclusive true means
        /// only these values can be chosen.
        /// </summary>
        internal class TestTypeConverter : StringConverter
        {
            private static StandardValuesCollection defaultVal;

            public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                return true;
            }

            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
            {
                return true;
            }

            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                return defaultVal;
            }

            static TestTypeConverter()
            {
                string []dv;
                dv = new string[4];
                dv[0] = TESTTYPE_LESS_THAN;
                dv[1] = TESTTYPE_EQUAL_TO;
                dv[2] = TESTTYPE_NOT_EQUAL_TO;
                dv[3] = TESTTYPE_GREATER_THAN;
                defaultVal = new
                System.ComponentModel.TypeConverter.StandardValuesCollection(dv);
            }
        }

        /// <summary>
        /// Exclusive false here, unlike the other converters, so the grid also accepts typed text
        /// outside the list. Process treats such text as an unknown type.
        /// </summary>
        internal class ValueTypeConverter : StringConverter
        {
            private static StandardValuesCollection defaultVal;

            public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                return true;
            }

            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
            {
                return false;
            }

            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                return defaultVal;
            }

            static ValueTypeConverter()
            {
                string[] dv;
                dv = new string[3];
                dv[0] = VALUE_TYPE_LENGTH;
                dv[1] = VALUE_TYPE_TEXT;
                dv[2] = VALUE_TYPE_NUMBER;

                defaultVal = new
                System.ComponentModel.TypeConverter.StandardValuesCollection(dv);
            }
        }

        /// <summary>
        /// The list holds "value=True", "Processor value" and "UserValue". IfFalseConverter builds
        /// the matching list for the false output.
        /// </summary>
        internal class IfTrueConverter : StringConverter
        {
            private static StandardValuesCollection defaultVal;

            public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                return true;
            }

            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
            {
                return true;
            }

            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                return defaultVal;
            }

            static IfTrueConverter()
            {
                string[] dv;
                dv = new string[3];
                dv[0] = OUTPUT_IF_TRUE_TRUE;
                dv[1] = OUTPUT_IF_TRUE_VALUE;
                dv[2] = OUTPUT_IF_TRUE_USER;

                defaultVal = new
                System.ComponentModel.TypeConverter.StandardValuesCollection(dv);
            }
        }

        internal class IfFalseConverter : StringConverter
        {
            private static StandardValuesCollection defaultVal;

            public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                return true;
            }

            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
            {
                return true;
            }

            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                return defaultVal;
            }

            static IfFalseConverter()
            {
                string[] dv;
                dv = new string[3];
                dv[0] = OUTPUT_IF_FALSE_FALSE;
                dv[1] = OUTPUT_IF_FALSE_VALUE;
                dv[2] = OUTPUT_IF_FALSE_USER;

                defaultVal = new
                System.ComponentModel.TypeConverter.StandardValuesCollection(dv);
            }
        }
    }
}
