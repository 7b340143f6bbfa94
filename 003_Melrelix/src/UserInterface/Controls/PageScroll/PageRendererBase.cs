using Melrelix.Abstracts;
using Microsoft.Xna.Framework;

namespace Melrelix.UserInterface.Controls.PageScroll
{
    /// <summary>
    /// One page of a PageScroll. Pages lay out their content in their constructors, before they
    /// are added, so a page has the page size from the start.
    /// </summary>
    internal class PageRendererBase : AppControl
    {
        public static readonly Vector2 PAGE_SIZE = new Vector2(520, 810);

        protected bool pageSelected;

        public PageRendererBase()
        {
            size = PAGE_SIZE;
        }

        public PageScroll pageScroll { get; internal set; }

        /// <summary>
        /// True while this is the scroll's active page.
        /// </summary>
        public virtual bool selected
        {
            get { return pageSelected; }
            set { pageSelected = value; }
        }
    }
}
