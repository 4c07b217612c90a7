/*
 * Declares a COM-imported shortcut interface with a read-only full name, a readable and writable
 * target path, and Save. Calls go through the runtime to the underlying COM object by the dispatch
 * IDs given.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace IWshRuntimeLibrary
{
  [TypeIdentifier]
  [Guid( "F935DC23-1CF0-11D0-ADB9-00C04FD58A0B" )]
  [DefaultMember( "FullName" )]
  [ComImport]
  public interface IWshShortcut
  {
    [DispId( 0 )]
    string FullName
    {
      [MethodImpl( MethodImplOptions.InternalCall )]
      [DispId( 0 )]
      [return: MarshalAs( UnmanagedType.BStr )]
      get;
    }

    /// <summary>
    /// BStr marshaling converts between .NET strings and COM BSTRs in both directions.
    /// </summary>
    [DispId( 1005 )]
    string TargetPath
    {
      [MethodImpl( MethodImplOptions.InternalCall )]
      [DispId( 1005 )]
      [return: MarshalAs( UnmanagedType.BStr )]
      get;
      [MethodImpl( MethodImplOptions.InternalCall )]
      [DispId( 1005 )]
      [param: In]
      [param: MarshalAs( UnmanagedType.BStr )]
      set;
    }

    /// <summary>
    /// A TargetPath change is written to the shortcut file only when Save is called.
    /// </summary>
    [MethodImpl( MethodImplOptions.InternalCall )]
    [DispId( 2001 )]
    void Save();
  }
}
