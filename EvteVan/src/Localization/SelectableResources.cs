/*
 * Exposes each entry of the SelectableResources resource set as a static string property, using
 * the property name as the key. Every property goes through one lazily created ResourceManager and
 * passes the shared Culture value. Setting Culture therefore changes what all later reads return,
 * and while it is null the manager uses the current UI culture. A key missing from the resources
 * it finds makes GetString return null.
 */
namespace EvteVan.Localization {
    using System.Reflection;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class SelectableResources {
        
        /// <summary>
        /// Cached manager; it stays null until the first read of ResourceManager creates it.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// The culture passed to every lookup; it stays null unless Culture is set.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// The attribute stops the analyzer warning about private code that is never called, which
        /// this constructor would otherwise raise.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SelectableResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The check and the assignment are not locked. Two threads reading at once can
                // each build a manager; the last write is kept, and both managers search the same
                // base name.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name is namespace plus class name, and the assembly is the one that
                    // holds this type. Renaming the class or moving the resource file changes the
                    // name the manager searches for.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("EvteVan.Localization.SelectableResources", typeof(SelectableResources).GetTypeInfo().Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            // Setting this affects every property read from then on; null makes the manager
            // resolve each string with the thread's current UI culture.
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Each property passes its own name as the key, so the property name and the resource key
        /// must match exactly. Lookups are case-sensitive because IgnoreCase is left false.
        /// </summary>
        internal static string Alimony {
            get {
                return ResourceManager.GetString("Alimony", resourceCulture);
            }
        }
        
        internal static string BusinessLoan {
            get {
                return ResourceManager.GetString("BusinessLoan", resourceCulture);
            }
        }
        
        internal static string Car {
            get {
                return ResourceManager.GetString("Car", resourceCulture);
            }
        }
        
        internal static string CarLoan {
            get {
                return ResourceManager.GetString("CarLoan", resourceCulture);
            }
        }
        
        /// <summary>
        /// A separate key from CarLoan, so each has its own translation.
        /// </summary>
        internal static string CarLoanPayments {
            get {
                return ResourceManager.GetString("CarLoanPayments", resourceCulture);
            }
        }
        
        internal static string Cash {
            get {
                return ResourceManager.GetString("Cash", resourceCulture);
            }
        }
        
        internal static string Computer {
            get {
                return ResourceManager.GetString("Computer", resourceCulture);
            }
        }
        
        internal static string CreditCard {
            get {
                return ResourceManager.GetString("CreditCard", resourceCulture);
            }
        }
        
        internal static string Electricity {
            get {
                return ResourceManager.GetString("Electricity", resourceCulture);
            }
        }
        
        internal static string Food {
            get {
                return ResourceManager.GetString("Food", resourceCulture);
            }
        }
        
        internal static string FunEntertainment {
            get {
                return ResourceManager.GetString("FunEntertainment", resourceCulture);
            }
        }
        
        internal static string Furniture {
            get {
                return ResourceManager.GetString("Furniture", resourceCulture);
            }
        }
        
        internal static string Gas {
            get {
                return ResourceManager.GetString("Gas", resourceCulture);
            }
        }
        
        internal static string GovernmentAssistance {
            get {
                return ResourceManager.GetString("GovernmentAssistance", resourceCulture);
            }
        }
        
        internal static string HomeAppliances {
            get {
                return ResourceManager.GetString("HomeAppliances", resourceCulture);
            }
        }
        
        internal static string HomeApt {
            get {
                return ResourceManager.GetString("HomeApt", resourceCulture);
            }
        }
        
        internal static string Insurance {
            get {
                return ResourceManager.GetString("Insurance", resourceCulture);
            }
        }
        
        internal static string Internet {
            get {
                return ResourceManager.GetString("Internet", resourceCulture);
            }
        }
        
        internal static string Investments {
            get {
                return ResourceManager.GetString("Investments", resourceCulture);
            }
        }
        
        internal static string Job {
            get {
                return ResourceManager.GetString("Job", resourceCulture);
            }
        }
        
        internal static string Livestock {
            get {
                return ResourceManager.GetString("Livestock", resourceCulture);
            }
        }
        
        internal static string Mortgage {
            get {
                return ResourceManager.GetString("Mortgage", resourceCulture);
            }
        }
        
        internal static string MortgagePayments {
            get {
                return ResourceManager.GetString("MortgagePayments", resourceCulture);
            }
        }
        
        internal static string Phone {
            get {
                return ResourceManager.GetString("Phone", resourceCulture);
            }
        }
        
        internal static string Property {
            get {
                return ResourceManager.GetString("Property", resourceCulture);
            }
        }
        
        internal static string Rent {
            get {
                return ResourceManager.GetString("Rent", resourceCulture);
            }
        }
        
        internal static string SchoolLoan {
            get {
                return ResourceManager.GetString("SchoolLoan", resourceCulture);
            }
        }
        
        internal static string SecondJob {
            get {
                return ResourceManager.GetString("SecondJob", resourceCulture);
            }
        }
        
        internal static string Stock {
            get {
                return ResourceManager.GetString("Stock", resourceCulture);
            }
        }
        
        /// <summary>
        /// A separate key from SchoolLoan; nothing links the two entries.
        /// </summary>
        internal static string StudentLoanPayments {
            get {
                return ResourceManager.GetString("StudentLoanPayments", resourceCulture);
            }
        }
        
        internal static string Taxes {
            get {
                return ResourceManager.GetString("Taxes", resourceCulture);
            }
        }
        
        internal static string Travel {
            get {
                return ResourceManager.GetString("Travel", resourceCulture);
            }
        }
        
        internal static string Tuition {
            get {
                return ResourceManager.GetString("Tuition", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is the uppercase "TV"; an entry named "Tv" would not match under the default
        /// case-sensitive lookup.
        /// </summary>
        internal static string TV {
            get {
                return ResourceManager.GetString("TV", resourceCulture);
            }
        }
        
        internal static string UnpaidBills {
            get {
                return ResourceManager.GetString("UnpaidBills", resourceCulture);
            }
        }
        
        /// <summary>
        /// A new resource entry needs its own property in this pattern before it can be read as a
        /// typed member.
        /// </summary>
        internal static string Water {
            get {
                return ResourceManager.GetString("Water", resourceCulture);
            }
        }
    }
}
