/*
 * Builds a context menu from the properties of StandardChannels by reflection. Each property with
 * exactly one StandardChannelAttribute becomes a StandardChannelMenuItem, which exposes that
 * attribute's name, simulation method and spectral shapes together with the property itself. The
 * attribute name is split on '/' into nested folder items, with the leaf item at the end. Clicks
 * on any leaf are re-raised through a single menu-level event.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.Fading.Gui
{
    /// <summary>
    /// Summary description for StandardChannels.
    /// </summary>
    internal class StandardChannelMenuItem : System.Windows.Forms.MenuItem
    {
        private PropertyInfo propertyInfo;
        private readonly StandardChannelAttribute standardChannelAttribute;

        internal string Name
        {
            get
            {
                return standardChannelAttribute.Name;
            }
        }

        internal SimulationMethod SimulationMethod
        {
            get
            {
                return standardChannelAttribute.SimulationMethod;
            }
        }

        internal bool SimulationMethodSpecified
        {
            get
            {
                return standardChannelAttribute.SimulationMethodSpecified;
            }
        }

        internal SpectralShape SpectralShape
        {
            get
            {
                return standardChannelAttribute.SpectralShape;
            }
        }

        internal JakesSpectralShape JakesSpectralShape
        {
            get
            {
                return standardChannelAttribute.JakesSpectralShape;
            }
        }

        internal PropertyInfo PropertyInfo
        {
            get
            {
                return propertyInfo;
            }
        }

        /// <summary>
        /// Accepts only a property declared on StandardChannels itself that carries exactly one
        /// StandardChannelAttribute; anything else throws. The attribute getters above therefore
        /// never see a null attribute.
        /// </summary>
        internal StandardChannelMenuItem(PropertyInfo propertyInfo)
        {
            if (propertyInfo == null) throw new ArgumentNullException("propertyInfo");
            if (propertyInfo.DeclaringType != typeof(StandardChannels)) throw new ArgumentException("Property is not a member of StandardChannels");

            this.propertyInfo = propertyInfo;
            object[] attributes = propertyInfo.GetCustomAttributes(typeof(StandardChannelAttribute), false);
            if (attributes.Length == 1)
            {
                this.standardChannelAttribute = (StandardChannelAttribute) attributes[0];
            }
            else throw new ArgumentException("Property does not have StandardChannelAttribute");
        }
    }


    /// <summary>
    /// A menu of the Standard channels defined in the 
    /// Standard Channels property of StandardChannelData.
    /// This should be used as the Gui Generator Context Menu
    /// </summary>
    internal class StandardChannelsContextMenu : System.Windows.Forms.ContextMenu
    {
        /// <summary>
        /// Raised for a click on any leaf item. The sender is the StandardChannelMenuItem, so a
        /// handler can cast it to read the channel settings.
        /// </summary>
        public event System.EventHandler StandardChannelMenuItemClick;

        public StandardChannelsContextMenu()
        {
            // Properties without exactly one attribute are skipped here rather than reaching the
            // item constructor, which would throw.
            PropertyInfo [] standardChannelProperties = typeof(StandardChannels).GetProperties();
            foreach (PropertyInfo standardChannelProperty in standardChannelProperties)
            {
                object[] standardChannelAttributes = 
                    standardChannelProperty.GetCustomAttributes(typeof(StandardChannelAttribute), false);

                // Make sure we really have a standard channel attribute
                if (standardChannelAttributes.Length == 1)
                {
                    StandardChannelAttribute standardChannelAttribute = (StandardChannelAttribute) standardChannelAttributes[0];

                    // Slash-separated names build the tree. "A/B/C" gives folder A, folder B
                    // inside it, and leaf C, and a later "A/B/D" reuses both folders. A name with
                    // no slash becomes a top-level item.
                    string[] standardChannelNameParts = standardChannelAttribute.Name.Split('/');
                    Menu insertMenu = this;

                    for (int i = 0; i < standardChannelNameParts.Length; i++)
                    {
                        if (i == standardChannelNameParts.Length - 1)
                        {
                            // This is the last part of the name, the name of the property, create a
                            // menu item for the property.
                            StandardChannelMenuItem standardChannelMenuItem = 
                                new StandardChannelMenuItem(standardChannelProperty);
                            standardChannelMenuItem.Click += new System.EventHandler(this.StandardChannelMenuItem_Click);
                            standardChannelMenuItem.Text = standardChannelNameParts[i];
                            insertMenu.MenuItems.Add(standardChannelMenuItem);
                            insertMenu = standardChannelMenuItem;
                        }
                        else
                        {
                            // This is a part of the name which should be a folder.
                            int j;
                            bool found = false;
                            for (j = 0; j < insertMenu.MenuItems.Count; j++)
                            {
                                // Folders are matched by Text alone, and only at the current
                                // level, so any existing item with that text, leaf or folder,
                                // becomes the parent.
                                if (insertMenu.MenuItems[j].Text == standardChannelNameParts[i])
                                {
                                    insertMenu = insertMenu.MenuItems[j];
                                    found = true;
                                    break;
                                }
                            }

                            if (!found)
                            {
                                // Create a new folder.
                                MenuItem menuItem = new MenuItem();
                                menuItem.Text = standardChannelNameParts[i];
                                insertMenu.MenuItems.Add(menuItem);
                                insertMenu = menuItem;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Forwards the original sender and arguments; with no subscribers, the click is ignored.
        /// </summary>
        private void StandardChannelMenuItem_Click(object sender, EventArgs e)
        {
            if (StandardChannelMenuItemClick != null) 
                StandardChannelMenuItemClick(sender, e);
        }
    }
}
