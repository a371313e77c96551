namespace Agilent.SignalStudio.PropertySupport
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Agilent.SignalStudio.DynamicProxy;

    public static class PropertyGridExtensions
    {
        /// <summary>
        /// Returns the component being edited in the given context, unwrapping a <see cref="ProxyTypeDescriptor"/> if present.
        /// </summary>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/>.</param>
        public static Object FindComponent(this ITypeDescriptorContext context)
        {
            // A null context yields null rather than throwing.
            if (context == null)
            {
                return null;
            }

            Object component = context.Instance;
            ProxyTypeDescriptor td;

            // Only a proxy descriptor is unwrapped; any other instance is returned as it is.
            if ((td = context.Instance as ProxyTypeDescriptor) != null)
            {
                component = td.Target;
            }

            return component;
        }

        public static Object FindComponentParent(this ITypeDescriptorContext context)
        {
            return FindComponentParent(context, 1);
        }

        /// <summary>
        /// Level 0 returns the component itself if it is a proxy target provider. Each level steps
        /// one ProxyContext up, and a missing parent at any step ends the walk with null.
        /// </summary>
        public static Object FindComponentParent(this ITypeDescriptorContext context, int level)
        {
            // Negative levels are rejected before any walking.
            if (level < 0)
            {
                throw new ArgumentOutOfRangeException("level");
            }

            IProxyTargetProvider component = FindComponent(context) as IProxyTargetProvider;

            while (level > 0 && component != null)
            {
                --level;
                component = component.ProxyContext as IProxyTargetProvider;
            }

            return component;
        }



        //BBS (Baseband Studio) uses a PropertyGrid to edit the properties within the right panel. Additionally, BBS maintains 
        //a sort of 'proxy' of the components it creates. The PropertyGrid is given a ProxyTypeDescriptor that has a reference to the target object.
        //This method sets the SelectedObject, refreshing the grid when the same target is already selected and otherwise
        //replacing the selection with a new ProxyTypeDescriptor for the target object.
        public static void SelectObject(this PropertyGrid propertyGrid, Object target)
        {
            bool identical = false;

            ProxyTypeDescriptor currentTypeDescriptor = propertyGrid.SelectedObject as ProxyTypeDescriptor;
            if (currentTypeDescriptor != null && currentTypeDescriptor.Target != null)
            {
                // Reference equality, not Equals, decides whether the same target is already
                // shown.
                if (Object.ReferenceEquals(currentTypeDescriptor.Target, target))
                {
                    identical = true;
                }
            }


            // A null target never counts as identical; it clears the selection, and any other
            // target is wrapped in a new descriptor.
            if (identical)
            {
                //we just refresh the grid to show that new values are there, if they exist
                propertyGrid.Refresh();
            }
            else
            {
                //select a placeholder object first to force a refresh
                propertyGrid.SelectedObject = new Object();

                //then we set the target as normal
                propertyGrid.SelectedObject = target == null ? null : new ProxyTypeDescriptor(target);
            }
        }
    }
}
