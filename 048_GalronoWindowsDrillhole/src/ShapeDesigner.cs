using System;

using System.ComponentModel;
using System.ComponentModel.Design;

namespace Galrono.Windows.Drillhole
{
    /// <summary>
    /// Adds generic default action/verb support to the ShapeDesigner
    /// </summary>
    public class ShapeDesigner : FilteredControlDesigner
    {
        /// <summary>
        /// Raised when the designer wants to bring up the properties (default action/verb)
        /// </summary>
        public static EventHandler<LogPropertiesEventArgs> OnProperties;

        public ShapeDesigner()
        {
        }

        /// <summary>
        /// Preserves the TEXT
        /// with the changes we are making in the code for .NET 4.5 when the component is added
        /// this code is called, because the DefaultAction is set to 'Properties...' this code is triggered.
        /// The properties window appears, after you've added a component.
        /// We are going to nuke that, interestingly enough the verb still appears and can be executed when
        /// you right click.
        /// 
        /// A user can use:
        /// HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\.NETFramework\v4.0.30319
        /// COMAppsCompatabilityMode to 'true' to enable the pre-4.0 behavior.
        /// 
        /// ...but we don't want to do that either, we like the 4.0 behaviour.  (https://msdn.microsoft.com/en-us/library/2013f3h1.aspx)
        /// </summary>
        public override void InitializeNewComponent(System.Collections.IDictionary defaultValues)
        {
            //Preserve the TEXT
            string text = ((System.Windows.Forms.Control)this.Component).Text;
            // The base call can overwrite Text with the site name, so the value read before it is
            // put back afterwards.
            base.InitializeNewComponent(defaultValues);
            ((System.Windows.Forms.Control)this.Component).Text = text;
        }

        


        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
        }

        /// <summary>
        /// Double-clicking the component in the designer runs the same path as the "Properties..."
        /// verb.
        /// </summary>
        public override void DoDefaultAction()
        {
            DoProperties();
        }

        /// <summary>
        /// A new collection is built on every get, so the verb list always holds exactly one entry.
        /// </summary>
        public override DesignerVerbCollection Verbs
        {
            get
            {
                DesignerVerb[] verbs = new DesignerVerb[1];
                verbs[0] = new DesignerVerb("Properties...", new EventHandler(onVerb));
                
                return new DesignerVerbCollection(verbs);
            }
        }
        private void onVerb(object sender, EventArgs e)
        {
            DoProperties();
        }

        /// <summary>
        /// Nothing happens unless some code has subscribed to the static OnProperties; the sender
        /// is null when the component is not a Control.
        /// </summary>
        protected virtual void DoProperties()
        {
            // The change service is passed on so the handler can report its property edits to the
            // designer.
            if (OnProperties != null) OnProperties(Component as System.Windows.Forms.Control, new LogPropertiesEventArgs((IComponentChangeService)GetService(typeof(IComponentChangeService))));
        }
    }
}
