using System.Reflection;

namespace ActionLib.Engine.Resources
{
    /// <summary>
    /// A bundle whose resources are the static resource fields of the subclass, in declaration
    /// order.
    /// </summary>
    public class ContentBundle : ResourceBundle
    {
        public ContentBundle()
        {
            foreach (var field in GetType().GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                var resource = field.GetValue(null) as IResource;
                if (resource != null)
                {
                    addResource(resource);
                }
            }
        }
    }
}
