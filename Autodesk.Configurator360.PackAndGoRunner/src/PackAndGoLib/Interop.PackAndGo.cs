/*
 * Managed declarations for a COM component that builds packages. The runner activates the
 * component, gets a PackAndGo through CreatePackAndGo, sets the option properties, then calls the
 * search, add and create methods. File lists cross the boundary as SAFEARRAYs of BSTR, which
 * appear here as string[].
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PackAndGoLib
{
    /// <summary>
    /// This ComImport interface has no InterfaceType attribute, so it is treated as dual and its
    /// slots follow declaration order. Reordering, adding or removing members shifts every later
    /// call onto the wrong method.
    /// </summary>
    [Guid("A0DAF357-E413-45F9-BC58-3049560A24C8")]
    [ComImport()]
    public interface IPackAndGo
    {
        /// <summary>
        /// MethodImpl(InternalCall) marks each accessor and method as implemented by the COM object
        /// rather than in managed code. The DispIds identify members for late-bound calls.
        /// </summary>
        [DispId(3)]
        string ProjectFile { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
            [return: MarshalAs(UnmanagedType.BStr)] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
            [param: MarshalAs(UnmanagedType.BStr)]
            set; }

        [DispId(4)]
        bool IncludeLinkedFiles { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
            set; }

        [DispId(5)]
        bool KeepFolderHierarchy { [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
            set; }

        [DispId(6)]
        bool SkipLibraries { [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
            set; }

        [DispId(7)]
        bool CollectWorkgroups { [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
            set; }

        [DispId(8)]
        bool SkipStyles { [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
            set; }

        [DispId(9)]
        bool SkipTemplates { [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
            set; }

        /// <summary>
        /// MissingFiles arrives as a VARIANT mapped to object, so the caller must test its runtime
        /// type, as PackAndGoExec does with string[].
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
        void SearchForReferencedFiles([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] ReferencedFiles, [MarshalAs(UnmanagedType.Struct), Optional] out object MissingFiles);

        /// <summary>
        /// FolderPath "" and IncludeSubfolders true are C# defaults that the compiler inserts at
        /// call sites that omit them; the COM object receives them as ordinary values.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
        void SearchForReferencingFiles(
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] ref string[] SearchedFiles,
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] ReferencingFiles,
      [In] bool SearchProjectLocations,
      [In] [MarshalAs(UnmanagedType.BStr)] string FolderPath = "",
      [In] bool IncludeSubfolders = true);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
        void AddFilesToPackage([In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] ref string[] Files);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        void GetPackageFiles(
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] Files);

        /// <summary>
        /// OverrideExistingFiles is false when the argument is omitted, which is how PackAndGoExec
        /// calls it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(16)]
        void CreatePackage([In] bool OverrideExistingFiles = false);
    }

    [Guid("CC5F4FD6-E374-469A-B259-EE11707206F5")]
    [ComImport()]
    public interface IPackAndGoComponent
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        [return: MarshalAs(UnmanagedType.Interface)]
        PackAndGo CreatePackAndGo([In] [MarshalAs(UnmanagedType.BStr)] string SourceFile, [In] [MarshalAs(UnmanagedType.BStr)] string DestinationFolder = "");
    }

    /// <summary>
    /// Shares the GUID of IPackAndGo and adds nothing, giving CreatePackAndGo's return type a
    /// separate name for the same COM interface.
    /// </summary>
    [Guid("A0DAF357-E413-45F9-BC58-3049560A24C8")]
    [ComImport()]
    public interface PackAndGo : IPackAndGo
    {
    }

    /// <summary>
    /// Same pattern for IPackAndGoComponent. The runner casts the object it creates from a class ID
    /// to this type.
    /// </summary>
    [Guid("CC5F4FD6-E374-469A-B259-EE11707206F5")]
    [ComImport()]
    public interface PackAndGoComponent : IPackAndGoComponent
    {
    }
}
