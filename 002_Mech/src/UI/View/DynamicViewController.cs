/*
 * Registers view controllers with mechGame on Initialize before their own setup, and unregisters
 * them after the base Destroy runs.
 */
using UnityEngine;

namespace UI.View
{
    public abstract class DynamicViewController : ViewController
    {
        public override void Initialize()
        {
            mechGame.RegisterDynamicViewController(this);
            InitializeController();
        }

        public override void Destroy()
        {
            base.Destroy();
            mechGame.RemoveDynamicViewController(this);
        }
    }
}
