// Strongly-typed access to the package's embedded resources (the product/licence list, the licence
// tool and the key query assembly). Their .resx and files are not in the tree, so each lookup finds
// no resource.
namespace GrapeCity.Tools.CyriRia.Properties {
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("GrapeCity.Tools.CyriRia.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static byte[] c1ProductsAndLicenses {
            get { return (byte[])ResourceManager.GetObject("c1ProductsAndLicenses", Culture); }
        }

        internal static byte[] gclm {
            get { return (byte[])ResourceManager.GetObject("gclm", Culture); }
        }

        internal static byte[] C1LicenseActivation {
            get { return (byte[])ResourceManager.GetObject("C1LicenseActivation", Culture); }
        }
    }
}
