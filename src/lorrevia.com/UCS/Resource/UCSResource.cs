using System.Resources;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Resource
{
    /// <summary>
    /// Message texts of the UCS tools (UCSResource.resx of this library).
    /// </summary>
    public class UCSResource : ResourceBase
    {
        private static readonly ResourceManager s_ResourceManager = new ResourceManager(typeof(UCSResource));

        public UCSResource(string inApplicationName) : base(inApplicationName) { }

        protected override string GetText(string inKey)
        {
            return s_ResourceManager.GetString(inKey);
        }
    }
}
