namespace RalneLio.Tools.OutlookComponent.Properties
{
    /// <summary>
    /// The program's images (Resources.resx); back3 is a blank placeholder.
    /// </summary>
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (null == resourceMan)
                    resourceMan = new System.Resources.ResourceManager("RalneLio.Tools.OutlookComponent.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap back3
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("back3"); }
        }
    }
}
