/*
 * Test data object that fills a dictionary with one fixed string for each of FOO, BOO and ZOO.
 */
using System.Collections.Generic;

namespace Scripts.Test.UI.MappedDataHandler
{
    public class UITestMappedDataObject
    {
        //immutable
        public readonly Dictionary<TestUIMappedDataEnum, string> Data;

        public UITestMappedDataObject()
        {
            Dictionary<TestUIMappedDataEnum, string> dictionary = new Dictionary<TestUIMappedDataEnum, string>();

            //test data
            dictionary.Add(TestUIMappedDataEnum.FOO, "Foo On You!");
            dictionary.Add(TestUIMappedDataEnum.BOO, "Boo Fears Tools!");
            dictionary.Add(TestUIMappedDataEnum.ZOO, "Zoo Is Cool!");

            // The field is readonly, so after construction Data always refers to this dictionary.
            this.Data = dictionary;
        }
    }
}
