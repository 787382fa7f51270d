/*
 * Declares the Windows Installer automation interfaces MsiInfo uses: Installer, created from the
 * WindowsInstaller.Installer ProgID, opens a Database, whose OpenView gives a View that runs a
 * query and fetches Record rows. Installer also lists installed product codes and reads
 * per-product properties. Every interface is dispatch-only, so calls go through IDispatch by each
 * member's DispId, and TypeIdentifier lets these local declarations match other copies with the
 * same identity.
 */
namespace WindowsInstaller {
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System.Reflection;
    using System.Collections;
    
    
    [ComImportAttribute()]
    [TypeIdentifier()]
    [GuidAttribute("000C1090-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Installer {
        
        /// <summary>
        /// OpenMode travels as a VARIANT (UnmanagedType.Struct), so an MsiOpenDatabaseMode value
        /// passes as its number.
        /// </summary>
        [DispIdAttribute(4)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        [return: MarshalAsAttribute(UnmanagedType.Interface)]
        Database OpenDatabase([MarshalAsAttribute(UnmanagedType.BStr), InAttribute()] string DatabasePath, [MarshalAsAttribute(UnmanagedType.Struct), InAttribute()] object OpenMode);
        
        /// <summary>
        /// Maps the C# two-argument indexer onto the ProductInfo property; MsiInfo reads
        /// VersionString, LocalPackage and similar names through it.
        /// </summary>
        [IndexerNameAttribute("ProductInfo")]
        string this[[MarshalAsAttribute(UnmanagedType.BStr), InAttribute()] string Product, [MarshalAsAttribute(UnmanagedType.BStr), InAttribute()] string Attribute] {
            [DispIdAttribute(18)]
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            get;
        }
        
        /// <summary>
        /// Typed as StringList so foreach over it yields product code strings.
        /// </summary>
        StringList Products {
            [DispIdAttribute(35)]
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            [return: MarshalAsAttribute(UnmanagedType.Interface)]
            get;
        }
    }
    
    [ComImportAttribute()]
    [TypeIdentifier()]
    [GuidAttribute("000C1093-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Record {
        
        /// <summary>
        /// Gets or sets one record field as text, by field number.
        /// </summary>
        [IndexerNameAttribute("StringData")]
        string this[[InAttribute()] int Field] {
            [DispIdAttribute(1)]
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            get;
            [DispIdAttribute(1)]
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            [param: InAttribute()]
            [param: MarshalAsAttribute(UnmanagedType.BStr)]
            set;
        }
    }
    
    [ComImportAttribute()]
    [TypeIdentifier()]
    [GuidAttribute("000C109D-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Database {
        
        [DispIdAttribute(3)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        [return: MarshalAsAttribute(UnmanagedType.Interface)]
        View OpenView([MarshalAsAttribute(UnmanagedType.BStr), InAttribute()] string Sql);
    }
    
    [ComImportAttribute()]
    [TypeIdentifier()]
    [GuidAttribute("000C109C-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface View {
        
        /// <summary>
        /// Params is optional and fills parameter markers in the query; Fetch then returns the next
        /// row, or null once rows run out.
        /// </summary>
        [DispIdAttribute(1)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        void Execute([MarshalAsAttribute(UnmanagedType.Interface), InAttribute()] [Optional()] Record Params);
        
        [DispIdAttribute(2)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        [return: MarshalAsAttribute(UnmanagedType.Interface)]
        Record Fetch();
    }

    [TypeIdentifier("000c1092-0000-0000-c000-000000000046", "WindowsInstaller.MsiOpenDatabaseMode")]
    public enum MsiOpenDatabaseMode
    {
        msiOpenDatabaseModeReadOnly = 0,
        msiOpenDatabaseModeTransact = 1,
        msiOpenDatabaseModeDirect = 2,
        msiOpenDatabaseModeCreate = 3,
        msiOpenDatabaseModeCreateDirect = 4,
        msiOpenDatabaseModePatchFile = 32,
    }

    [ComImportAttribute]
    [GuidAttribute("000C1095-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [DefaultMemberAttribute("Item")]
    public interface StringList : IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard new-enumerator ID, and the custom marshaler wraps the returned
        /// IEnumVARIANT as an IEnumerator, which lets StringList be used in foreach.
        /// </summary>
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        [DispId(-4)]
        IEnumerator GetEnumerator();
    }
}
