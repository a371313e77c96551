/*
 * Tab page holding a single details-view list view that fills the page; callers add columns and
 * items through the ListView property.
 */
using System.Windows.Forms;

namespace Agilent.SignalStudio.Hardware.Implementation
{
    /// <summary>
    /// 显示信息的列表界面
    /// </summary>
    public class ListViewTabPage : TabPage
    {
        //ListView控件
        private ListView listView = new ListView();

        /// <summary>
        /// ListView
        /// </summary>
        public ListView ListView
        {
            get { return listView; }
        }

        public ListViewTabPage()
            : this(string.Empty)
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name">名称</param>
        public ListViewTabPage(string name)
            : base(name)
        {
            // The base constructor makes the name the tab's text, and the name also becomes the
            // list view's Name. The parameterless constructor leaves both empty.
            listView.Dock = DockStyle.Fill;
            listView.View = View.Details;
            listView.FullRowSelect = true;
            this.Controls.Add(listView);
            listView.Name = name;
        }
    }
}
