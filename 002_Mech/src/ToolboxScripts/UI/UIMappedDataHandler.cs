namespace ToolboxScripts.UI
{
    /// <summary>
    /// Defines the interface for nearly-generic MappedDataHandlers which are able to navigate on appropriate data.
    /// </summary>
    public interface UIMappedDataHandler
    {
        /// <summary>
        /// The name of the DataHandler, same case as referenced in the _mappedData parameter
        /// </summary>
        string Name
        {
            // Must match the case used in the mapped data, since handlers are looked up by this
            // name.
            get;
        }

        /// <summary>
        /// Returns a value navigate on the dataObject given the dataParameter.
        /// </summary>
        string GetValue(object dataObject, string dataParameter);
    }
}
