/*
 * Base for panel kinds; each instance takes a unique sequential index, which is also its hash
 * code. Each instance also keeps a lazily built list of other panels to hide. That list sits in a
 * static dictionary keyed by index and shared by all subclasses. It is filled on the first
 * PanelsToHide read from the subclass's GetPanelsToHide override and reused afterwards.
 */
using System.Collections.Generic;

namespace Mech.UI.Views.PanelControls
{
    public abstract class PanelType
    {
        public readonly int index;
        protected static Dictionary<int, List<PanelType>> panelsToHide = new Dictionary<int, List<PanelType>>();
        static int nextIndex = 0;
        
        protected PanelType()
        {
            // The counter is static and never reset, so two instances of one subclass get
            // different indices, hash codes and cache entries.
            this.index = nextIndex++;
        }
        
        public override int GetHashCode()
        {
            return this.index;
        }

        public List<PanelType> PanelsToHide 
        {
            get
            {
                if( !panelsToHide.ContainsKey(this.index) )
                {
                    // Built once per index; a later change in what GetPanelsToHide would return is
                    // not picked up.
                    panelsToHide[this.index] = this.GetPanelsToHide();
                }
                return panelsToHide[this.index];
            }
        }
        
        public abstract PanelType[] Types { get; }
        
        protected virtual List<PanelType> GetPanelsToHide()
        {
            return new List<PanelType>();
        }
        
        public abstract PanelBorder GetBorder();
        
        public abstract PanelBorder DelayedByBorder();

        public abstract bool IsActiveByDefault();
    }
}
