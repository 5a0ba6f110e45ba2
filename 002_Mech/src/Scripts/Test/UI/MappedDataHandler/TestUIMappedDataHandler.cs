/*
 * Mapped-data handler registered under the name "testdata" that looks up a test object's text by
 * enum key.
 */
using System;
using ToolboxScripts.UI;

namespace Scripts.Test.UI.MappedDataHandler
{
    public class TestUIMappedDataHandler : UIMappedDataHandlerImpl<UITestMappedDataObject>
    {
        public TestUIMappedDataHandler()
            : base()
        {
        }

        override protected string GetValue(UITestMappedDataObject data, string dataParameter)
        {
            // dataParameter must match an enum member name exactly, including case; Enum.Parse
            // throws on any other string.
            return data.Data[(TestUIMappedDataEnum)Enum.Parse(typeof(TestUIMappedDataEnum), dataParameter)];
        }

        override public string Name
        {
             get { return "testdata"; }
        }
    }

}
