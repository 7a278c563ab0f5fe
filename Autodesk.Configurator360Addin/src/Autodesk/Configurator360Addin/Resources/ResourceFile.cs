namespace Autodesk.Configurator360Addin.Resources
{
	/// <summary>
	///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
	/// </summary>
	// Этот класс был автоматически создан пакетом StronglyTypedResourceBuilder
	// с помощью такого средства, как ResGen или Visual Studio.
	// Чтобы добавить или удалить член, измените файл .ResX, а затем перезапустите ResGen
	// с параметром /str или перестройте свой проект VS.
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal partial class ResourceFile {
		/// <summary>
		/// The manager is created on first use and reused after that. There is no lock, so two
		/// threads could each build one, and that does no harm.
		/// </summary>
		private static global::System.Resources.ResourceManager resourceMan;
		
		/// <summary>
		/// Left null, lookups use the current UI culture of the thread.
		/// </summary>
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal ResourceFile() {
		}
		
		/// <summary>
		///   Возврат кэшированного экземпляра ResourceManager, используемого этим классом.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Configurator360Addin.Resources.ResourceFile", typeof(ResourceFile).Assembly);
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
		///   Ищет локализованную строку.
		/// </summary>
		internal static string Configurator360Description {
			get {
				// The lookup gives null when the key is missing for the culture and its fallbacks.
				return ResourceManager.GetString("Configurator360Description", resourceCulture);
			}
		}
		
		/// <summary>
		///   Ищет локализованную строку.
		/// </summary>
		internal static string Configurator360DisplayName {
			get {
				return ResourceManager.GetString("Configurator360DisplayName", resourceCulture);
			}
		}
		
		/// <summary>
		///   Ищет локализованную строку.
		/// </summary>
		internal static string Configurator360ToolTip {
			get {
				return ResourceManager.GetString("Configurator360ToolTip", resourceCulture);
			}
		}
		
		/// <summary>
		///   Ищет локализованную строку.
		/// </summary>
		internal static string ErrorInCommand {
			get {
				return ResourceManager.GetString("ErrorInCommand", resourceCulture);
			}
		}
		
		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Icon, аналогичный (Значок).
		/// </summary>
		internal static System.Drawing.Icon INV_UploadToC360_16x16_amber {
			get {
				// The cast throws InvalidCastException if the resource is stored under a type
				// other than Icon. A missing resource gives null.
				object obj = ResourceManager.GetObject("INV_UploadToC360_16x16_amber", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
		
		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Icon, аналогичный (Значок).
		/// </summary>
		internal static System.Drawing.Icon INV_UploadToC360_16x16_cobalt {
			get {
				object obj = ResourceManager.GetObject("INV_UploadToC360_16x16_cobalt", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
		
		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Icon, аналогичный (Значок).
		/// </summary>
		internal static System.Drawing.Icon INV_UploadToC360_32x32_amber {
			get {
				object obj = ResourceManager.GetObject("INV_UploadToC360_32x32_amber", resourceCulture);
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
		
		/// <summary>
		///   Ищет локализованную строку.
		/// </summary>
		internal static string ProductName {
			get {
				return ResourceManager.GetString("ProductName", resourceCulture);
			}
		}
	}
}
