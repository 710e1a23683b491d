namespace WOMapper.Properties {
    /// <summary>
    ///   Luokka, jota käytetään lokalisoitujen merkkijonojen jne. hakemiseen.
    /// </summary>
    // Tämä luokka on luotu automaattisesti StronglyTypedResourceBuilder-luokan
    // ja se välineenä, kuten ResGen- tai Visual Studion.
    // Lisää tai poista jäsen muokkaamalla .ResX-tiedostoa ja suorita sitten uudelleen ResGen
    // saamasi luokkaan /str-koodivaihtoehdon tai uudelleenluomalla VS-projektisi.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Palauttaa tässä luokassa käyttämän välimuistiin tallennetun ResourceManager-esiintymän.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("WOMapper.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Ohittaa tämän säikeen CurrentUICulture-ominaisuuden nykyiseltä säikeeltä kaikille
        ///   tämän resurssiluokan haut.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Etsii lokalisoidun resurssin nimeltä annotation.
        /// </summary>
        internal static System.Drawing.Bitmap annotation {
            get {
                object obj = ResourceManager.GetObject("annotation", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Etsii lokalisoidun resurssin nimeltä deedi.
        /// </summary>
        internal static System.Drawing.Bitmap deedi {
            get {
                object obj = ResourceManager.GetObject("deedi", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Etsii lokalisoidun resurssin nimeltä kysymys.
        /// </summary>
        internal static System.Drawing.Bitmap kysymys {
            get {
                object obj = ResourceManager.GetObject("kysymys", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Etsii lokalisoidun resurssin nimeltä pin.
        /// </summary>
        internal static System.Drawing.Bitmap pin {
            get {
                object obj = ResourceManager.GetObject("pin", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Etsii lokalisoidun resurssin nimeltä raunio.
        /// </summary>
        internal static System.Drawing.Bitmap raunio {
            get {
                object obj = ResourceManager.GetObject("raunio", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Etsii lokalisoidun resurssin nimeltä tile_copper.
        /// </summary>
        internal static System.Drawing.Bitmap tile_copper {
            get {
                object obj = ResourceManager.GetObject("tile_copper", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Etsii lokalisoidun resurssin nimeltä tile_entrance.
        /// </summary>
        internal static System.Drawing.Bitmap tile_entrance {
            get {
                object obj = ResourceManager.GetObject("tile_entrance", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Etsii lokalisoidun resurssin nimeltä tile_iron.
        /// </summary>
        internal static System.Drawing.Bitmap tile_iron {
            get {
                object obj = ResourceManager.GetObject("tile_iron", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Etsii lokalisoidun resurssin nimeltä tile_reinforced.
        /// </summary>
        internal static System.Drawing.Bitmap tile_reinforced {
            get {
                object obj = ResourceManager.GetObject("tile_reinforced", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Etsii lokalisoidun resurssin nimeltä tile_rock.
        /// </summary>
        internal static System.Drawing.Bitmap tile_rock {
            get {
                object obj = ResourceManager.GetObject("tile_rock", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Etsii lokalisoidun resurssin nimeltä tile_sandstone.
        /// </summary>
        internal static System.Drawing.Bitmap tile_sandstone {
            get {
                object obj = ResourceManager.GetObject("tile_sandstone", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Etsii lokalisoidun resurssin nimeltä tolppa.
        /// </summary>
        internal static System.Drawing.Bitmap tolppa {
            get {
                object obj = ResourceManager.GetObject("tolppa", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Etsii lokalisoidun resurssin nimeltä torni.
        /// </summary>
        internal static System.Drawing.Bitmap torni {
            get {
                object obj = ResourceManager.GetObject("torni", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Etsii lokalisoidun resurssin nimeltä veini.
        /// </summary>
        internal static System.Drawing.Bitmap veini {
            get {
                object obj = ResourceManager.GetObject("veini", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
