/*
 * Hands the base manager one handler, a new TestUIMappedDataHandler, when it asks subclasses to
 * register their mapped-data handlers.
 */
using ToolboxScripts.UI;
using Scripts.Test.UI.MappedDataHandler;


namespace Mech.UI
{
    public class MechUIMappedDataHandlersManager : UIMappedDataHandlerManager
    {
        protected override void RegisterMappedDataHandlers()
        {
            RegisterMappedDataHandler(new TestUIMappedDataHandler());
        }
    }
}
