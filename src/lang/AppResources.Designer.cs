namespace Sweetheart.lang {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um Änderungen hinzuzufügen oder zu entfernen, bearbeiten Sie die ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class AppResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppResources() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Sweetheart.lang.AppResources", typeof(AppResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft für alle
        ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Info ähnelt.
        /// </summary>
        public static string about {
            get {
                return ResourceManager.GetString("about", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Allow ähnelt.
        /// </summary>
        public static string allow {
            get {
                return ResourceManager.GetString("allow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Allow push notifications if you want to use your own picture for Sweetheart or get an intelligent text on application startup. ähnelt.
        /// </summary>
        public static string allowpush {
            get {
                return ResourceManager.GetString("allowpush", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sweetheart ähnelt.
        /// </summary>
        public static string appname {
            get {
                return ResourceManager.GetString("appname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Buy ähnelt.
        /// </summary>
        public static string buy {
            get {
                return ResourceManager.GetString("buy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Call ähnelt.
        /// </summary>
        public static string call {
            get {
                return ResourceManager.GetString("call", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die call ähnelt.
        /// </summary>
        public static string call_lc {
            get {
                return ResourceManager.GetString("call_lc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die You can send push notifications to your device on the web ähnelt.
        /// </summary>
        public static string contact {
            get {
                return ResourceManager.GetString("contact", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Do nothing ähnelt.
        /// </summary>
        public static string donothing {
            get {
                return ResourceManager.GetString("donothing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Don&apos;t allow ähnelt.
        /// </summary>
        public static string dontallow {
            get {
                return ResourceManager.GetString("dontallow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fire Heart ähnelt.
        /// </summary>
        public static string fire {
            get {
                return ResourceManager.GetString("fire", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Flower Heart ähnelt.
        /// </summary>
        public static string flower {
            get {
                return ResourceManager.GetString("flower", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Icon Drawer ähnelt.
        /// </summary>
        public static string icondrawer {
            get {
                return ResourceManager.GetString("icondrawer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die English ähnelt.
        /// </summary>
        public static string lang {
            get {
                return ResourceManager.GetString("lang", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Cancel the update to visit the marketplace now? ähnelt.
        /// </summary>
        public static string msg_cancelupdate {
            get {
                return ResourceManager.GetString("msg_cancelupdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Something went wrong while requesting the notification channel. Please try again later. ähnelt.
        /// </summary>
        public static string msg_channelurifailed {
            get {
                return ResourceManager.GetString("msg_channelurifailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Something wrong with the icon code. Please try again with an other icon. ähnelt.
        /// </summary>
        public static string msg_iconerror {
            get {
                return ResourceManager.GetString("msg_iconerror", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Something went wrong while registering the device. Please try again later. ähnelt.
        /// </summary>
        public static string msg_iderror {
            get {
                return ResourceManager.GetString("msg_iderror", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Voice call or sms recipient should be {0}.
        ///You can send push notifications to {1} . Price per message 0.10 USD. ähnelt.
        /// </summary>
        public static string msg_pushinfo {
            get {
                return ResourceManager.GetString("msg_pushinfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Something went wrong while sending the push notification. Please try again later. ähnelt.
        /// </summary>
        public static string msg_pushurifailed {
            get {
                return ResourceManager.GetString("msg_pushurifailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Are you sure?
        ///
        ///Her thoughts are wandering away when you do this not really romantic. There are better texts! Try them now!
        ///
        ///See you soon!ähnelt.
        /// </summary>
        public static string msg_text {
            get {
                return ResourceManager.GetString("msg_text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Something wrong with the image file. Please try again with an other photo. ähnelt.
        /// </summary>
        public static string msg_uploadfailed {
            get {
                return ResourceManager.GetString("msg_uploadfailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Name ähnelt.
        /// </summary>
        public static string name {
            get {
                return ResourceManager.GetString("name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die On application startup ähnelt.
        /// </summary>
        public static string onstartup {
            get {
                return ResourceManager.GetString("onstartup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die You can use your own picture for Sweetheart. ähnelt.
        /// </summary>
        public static string ownpicture {
            get {
                return ResourceManager.GetString("ownpicture", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Push: If you allow push notifications, you&apos;ll be able to use your own picture for Sweetheart. Further - you can get an intelligent text on application startup. Donations for the push service are welcome! ähnelt.
        /// </summary>
        public static string pushinfo {
            get {
                return ResourceManager.GetString("pushinfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Push notifications? ähnelt.
        /// </summary>
        public static string pushsmallinfo {
            get {
                return ResourceManager.GetString("pushsmallinfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rate ähnelt.
        /// </summary>
        public static string rate {
            get {
                return ResourceManager.GetString("rate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rate Sweetheart in the marketplace ähnelt.
        /// </summary>
        public static string rateinfo {
            get {
                return ResourceManager.GetString("rateinfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Who&apos;s your sweetheart for today? ähnelt.
        /// </summary>
        public static string selectsweetheart {
            get {
                return ResourceManager.GetString("selectsweetheart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Settings ähnelt.
        /// </summary>
        public static string settings {
            get {
                return ResourceManager.GetString("settings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SMS ähnelt.
        /// </summary>
        public static string sms {
            get {
                return ResourceManager.GetString("sms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Heart ähnelt.
        /// </summary>
        public static string sweetheart {
            get {
                return ResourceManager.GetString("sweetheart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die text ähnelt.
        /// </summary>
        public static string text_lc {
            get {
                return ResourceManager.GetString("text_lc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Theme ähnelt.
        /// </summary>
        public static string theme {
            get {
                return ResourceManager.GetString("theme", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Themes ähnelt.
        /// </summary>
        public static string themes {
            get {
                return ResourceManager.GetString("themes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Trial actions remaining ähnelt.
        /// </summary>
        public static string trialactionsremaining {
            get {
                return ResourceManager.GetString("trialactionsremaining", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Trial has expired, buy now? ähnelt.
        /// </summary>
        public static string trialexpired {
            get {
                return ResourceManager.GetString("trialexpired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Trial ähnelt.
        /// </summary>
        public static string trialmode {
            get {
                return ResourceManager.GetString("trialmode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Trial mode: You can only use one of the 5 themes. ähnelt.
        /// </summary>
        public static string trialtheme {
            get {
                return ResourceManager.GetString("trialtheme", resourceCulture);
            }
        }
    }
}
