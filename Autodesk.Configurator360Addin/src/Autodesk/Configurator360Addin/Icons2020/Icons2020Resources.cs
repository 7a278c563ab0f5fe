namespace Autodesk.Configurator360Addin.Icons2020
{
	/// <summary>
	///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
	/// </summary>
	// Этот класс был автоматически создан пакетом StronglyTypedResourceBuilder
	// с помощью такого средства, как ResGen или Visual Studio.
	// Чтобы добавить или удалить член, измените файл .ResX, а затем перезапустите ResGen
	// с параметром /str или перестройте свой проект VS.
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal partial class Icons2020Resources {
		/// <summary>
		/// This is a separate resource set with only cobalt icons, used when the major version is
		/// 24 or later.
		/// </summary>
		private static global::System.Resources.ResourceManager resourceMan;
		
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal Icons2020Resources() {
		}
		
		/// <summary>
		///   Возврат кэшированного экземпляра ResourceManager, используемого этим классом.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					// The base name must match the embedded resource name, or every lookup throws
					// MissingManifestResourceException.
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Configurator360Addin.Icons2020.Icons2020Resources", typeof(Icons2020Resources).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		/// <summary>
		///   Переопределяет свойство CurrentUICulture текущего потока для всех
		///   обращений к ресурсу, использующих этот класс ресурса со строгой типизацией.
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
		///   Ищет локализованный ресурс типа System.Drawing.Icon, аналогичный (Значок).
		/// </summary>
		internal static System.Drawing.Icon INV_UploadToC360_16x16_cobalt {
			get {
				// The cast throws if the stored object is not an Icon. A missing key gives null.
				object obj = ResourceManager.GetObject("INV_UploadToC360_16x16_cobalt", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
		
		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Icon, аналогичный (Значок).
		/// </summary>
		internal static System.Drawing.Icon INV_UploadToC360_32x32_cobalt {
			get {
				object obj = ResourceManager.GetObject("INV_UploadToC360_32x32_cobalt", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
	}
}
