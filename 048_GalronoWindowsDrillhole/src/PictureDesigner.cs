/*
 * Designer that hides the same properties as FilteredControlDesigner and routes both the default
 * action (such as a double-click) and a "Properties..." verb to the static OnProperties handler.
 * The handler receives the control and the host's IComponentChangeService, letting it report
 * changes it makes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;

namespace Galrono.Windows.Drillhole
{
    public class PictureDesigner : FilteredControlDesigner
    {
        /// <summary>
        /// Static, so one assignment applies to every PictureDesigner in the process.
        /// </summary>
        public static EventHandler<LogPropertiesEventArgs> OnProperties;

        public PictureDesigner()
        {
        }       


        public override void InitializeNewComponent(System.Collections.IDictionary defaultValues)
        {
            // Base initialization can assign a default Text such as the component name; saving and
            // restoring keeps the control's own Text.
            string text = Control.Text;
            base.InitializeNewComponent(defaultValues);
            Control.Text = text;
        }

        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize(component);
        }

        public override void DoDefaultAction()
        {
            this.DoProperties();
        }

        public override DesignerVerbCollection Verbs
        {
            get
            {
                // A new verb collection is built on each read.
                DesignerVerb[] verbs = new DesignerVerb[] { new DesignerVerb("Properties...", new EventHandler(this.onVerb)) };
                return new DesignerVerbCollection(verbs);
            }
        }

        private void onVerb(object sender, EventArgs e)
        {
            DoProperties();
        }

        protected virtual void DoProperties()
        {
            if (OnProperties != null)
            {
                // The sender is null when the component is not a Control, and the service is null
                // if the host does not provide one.
                OnProperties(Component as System.Windows.Forms.Control, new LogPropertiesEventArgs(
                    (IComponentChangeService)GetService(typeof(IComponentChangeService))));
            }
        }
    }
}
