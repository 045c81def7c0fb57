// Stands in for the WaterGEMS SDK (Bentley's Haestad.Support): its graphics and ID collection.
using System.Collections.Generic;
using System.Drawing;

namespace Haestad.Support.Support
{
    public class GraphicResourceManager
    {
        private static readonly GraphicResourceManager m_current = new GraphicResourceManager();

        public static GraphicResourceManager Current
        {
            get { return m_current; }
        }

        /// <summary>
        /// The icon of the given name: the stand-in has no graphics, so each is a blank placeholder.
        /// </summary>
        public object this[string name]
        {
            get { return Icon.FromHandle(new Bitmap(16, 16).GetHicon()); }
        }
    }

    public class HmIDCollection : List<int>
    {
    }
}
