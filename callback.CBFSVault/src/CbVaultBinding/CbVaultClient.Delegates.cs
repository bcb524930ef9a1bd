/*
 * Declares the delegate types, static delegate fields and P/Invoke imports through which the vault
 * client reaches its native library. The same set of exported functions is declared five times,
 * once per library file name: an extension-less name, a versioned shared object, an unversioned
 * base name, a versioned dylib, and __Internal. The constructor in CbVaultClient.cs copies one set
 * into the static fields, so the property and method wrappers call only through those fields and
 * never name a platform. Several managed signatures bind one Get or Set export and differ only in
 * value or return type, so a caller can read the same export as int, bool, pointer or string. A
 * last group imports one function each from zlib and the OpenSSL libraries for the static
 * initializer.
 */
using System;
using System.Runtime.InteropServices;

namespace CbVaultBinding
{
#pragma warning disable CS0219, CS1591, CS1573, CS0612, CS3021, IDE1006
  internal sealed partial class CbVaultClient
  {
    /// <summary>
    /// Export signatures are expressed as delegate types so that one static field can hold
    /// whichever platform's import the constructor picks. cppObj is the native object pointer that
    /// CbVaultClient keeps in myobj, propid selects a property and idx an element within it.
    /// </summary>
    public delegate int CheckIndexDelegate(IntPtr cppObj, int propid, int idx);
    /// <summary>
    /// Type of the GetString field, which holds the ANSI Get import. The returned IntPtr points to
    /// native text that callers decode with Marshal.PtrToStringAnsi, and every string getter in
    /// CbVaultClient.cs passes 0 for len and null for val.
    /// </summary>
    public unsafe delegate IntPtr GetPointerDelegate(IntPtr cppObj, int propid, int idx, int len, long* val);
    /// <summary>
    /// Type of the SetLongValue field. Apart from its name it has the same shape as
    /// SetIntegerDelegate and SetIntegerAltDelegate, and all three pass the value as a 32-bit int.
    /// </summary>
    public delegate int SetIntegerFlagDelegate(IntPtr cppObj, int propid, int idx, int val, int len);
    /// <summary>
    /// Type of SetInteger, which the int property setters use with idx 0 and len 0; they treat a
    /// nonzero return as the error code to throw.
    /// </summary>
    public delegate int SetIntegerDelegate(IntPtr cppObj, int propid, int idx, int val, int len);
    /// <summary>
    /// The value is a managed object, so what the native side receives follows the runtime's
    /// default marshaling rules for object parameters.
    /// </summary>
    public delegate int SetObjectDelegate(IntPtr cppObj, int propid, int idx, object val, int len);
    /// <summary>
    /// Type of the GetPointerValue field. The 64-bit and date getters ignore its IntPtr return and
    /// read the result that the native side writes through val into a local long.
    /// </summary>
    public unsafe delegate IntPtr GetHandleDelegate(IntPtr cppObj, int propid, int idx, int len, long* val);
    /// <summary>
    /// A bool return without a MarshalAs attribute is marshaled as a 4-byte Win32 BOOL, so any
    /// nonzero native result becomes true.
    /// </summary>
    public unsafe delegate bool GetBoolDelegate(IntPtr cppObj, int propid, int idx, int len, long* val);
    /// <summary>
    /// Passing the value by ref gives the native side the address of an 8-byte long, so 64-bit
    /// values stay intact even where IntPtr is 4 bytes. SetTag and the vault size setters use this
    /// form.
    /// </summary>
    public delegate int SetInt64Delegate(IntPtr cppObj, int propid, int idx, ref long val, int len);
    /// <summary>
    /// Type of GetLong. Like the integer getter it returns the value directly, and val remains
    /// available for a pointer the native side can fill.
    /// </summary>
    public unsafe delegate int GetLongDelegate(IntPtr cppObj, int propid, int idx, int len, long* val);
    /// <summary>
    /// This is the only Get shape whose len is a pointer, which lets the native side report a
    /// length back alongside the returned buffer.
    /// </summary>
    public unsafe delegate IntPtr GetArrayDelegate(IntPtr cppObj, int propid, int idx, int* len, long* val);
    /// <summary>
    /// Same shape as GetIntegerDelegate; the import bound to it targets the same Get export.
    /// </summary>
    public unsafe delegate int GetIntegerWideDelegate(IntPtr cppObj, int propid, int idx, int len, long* val);
    /// <summary>
    /// Takes only the native object pointer. Release calls it and then zeroes myobj, so the pointer
    /// is never passed again.
    /// </summary>
    public delegate int DestroyVaultDelegate(IntPtr cppObj);
    /// <summary>
    /// Type of GetInteger, which returns a 32-bit property value directly. GetCharset calls it with
    /// property 8000 and the int property getters with their own ids, always with idx 0, len 0 and
    /// val null.
    /// </summary>
    public unsafe delegate int GetIntegerDelegate(IntPtr cppObj, int propid, int idx, int len, long* val);
    /// <summary>
    /// callback is marshaled to a native function pointer, and pmyself is an opaque value that the
    /// native side passes back to HandleCallback as pObj. The constructor passes the client's
    /// GCHandle here, null for ver, and 0 or 1 for len depending on IsRunningOnMono.
    /// </summary>
    public delegate IntPtr CreateVaultDelegate(VaultNativeCallback callback, IntPtr pmyself, string ver, int len);
    /// <summary>
    /// Counterpart of EventStringDelegate. Only the CharSet of the import bound to it differs, and
    /// that decides whether val crosses as UTF-16 or as narrow characters.
    /// </summary>
    public delegate IntPtr EventStringUniDelegate(IntPtr cppObj, int prop, string val, int sourceCP);
    /// <summary>
    /// Set shape for a pointer-sized value, which is passed through without conversion.
    /// </summary>
    public delegate int SetHandleDelegate(IntPtr cppObj, int propid, int idx, IntPtr val, int len);
    /// <summary>
    /// Generic method call: ordinal picks the operation, cnt is the number of input slots in parr,
    /// larr holds a byte length per slot, and llp optionally receives a 64-bit result. The wrappers
    /// in CbVaultClient.cs allocate cnt+1 slots and read any pointer-sized result from parr[cnt].
    /// </summary>
    public unsafe delegate int DoDelegate(IntPtr cppObj, int ordinal, int cnt, IntPtr* parr, int* larr, long* llp);
    /// <summary>
    /// Type of the SetErrorAndCode field. SetEventError uses it to store a code and message, and
    /// passes a null message when clearing.
    /// </summary>
    public delegate int SetErrorAndCodeDelegate(IntPtr cppObj, int id, string msg);
    /// <summary>
    /// Takes only the native object pointer and returns an int code. The GetEventError field has
    /// this type, and HandleCallback returns its result.
    /// </summary>
    public delegate int GetErrorCodeDelegate(IntPtr cppObj);
    /// <summary>
    /// Returns a pointer to native text; the SetEventErrorAndCode field has this type.
    /// </summary>
    public delegate IntPtr GetErrorDelegate(IntPtr cppObj);
    /// <summary>
    /// Narrow-character form of the event string call; the import bound to it uses CharSet.Ansi.
    /// </summary>
    public delegate IntPtr EventStringDelegate(IntPtr cppObj, int prop, string val, int sourceCP);
    /// <summary>
    /// Same shape as SetErrorAndCodeDelegate; it types the GetEventErrorCode field.
    /// </summary>
    public delegate int SetEventErrorDelegate(IntPtr cppObj, int id, string msg);
    /// <summary>
    /// Returns a pointer to an ANSI message. The GetLastError field has this type, and
    /// LastErrorMessage decodes its result.
    /// </summary>
    public delegate IntPtr GetEventErrorDelegate(IntPtr cppObj);
    /// <summary>
    /// SetStringDelegate and SetStringUniDelegate have identical signatures, but the imports bound
    /// to them differ in CharSet. A string sent through the Uni field therefore arrives as UTF-16,
    /// and one sent through the other arrives as narrow characters.
    /// </summary>
    public delegate int SetStringDelegate(IntPtr cppObj, int propid, int idx, string val, int len);
    public delegate int SetStringUniDelegate(IntPtr cppObj, int propid, int idx, string val, int len);
    /// <summary>
    /// Called right after each property get in CbVaultClient.cs; a nonzero result becomes a
    /// VaultException.
    /// </summary>
    public delegate int GetLastErrorCodeDelegate(IntPtr cppObj);
    /// <summary>
    /// Type of GetStringUni, which is bound to the Get import declared with CharSet.Unicode;
    /// callers decode its result with Marshal.PtrToStringUni.
    /// </summary>
    public unsafe delegate IntPtr GetStringDelegate(IntPtr cppObj, int propid, int idx, int len, long* val);
    /// <summary>
    /// Type of the SetIntegerFlag field.
    /// </summary>
    public delegate int SetIntegerAltDelegate(IntPtr cppObj, int propid, int idx, int val, int len);
    /// <summary>
    /// A bool parameter is marshaled as a 4-byte BOOL by default, so the native side receives 1 or
    /// 0.
    /// </summary>
    public delegate int SetBoolDelegate(IntPtr cppObj, int propid, int idx, bool val, int len);

    /// <summary>
    /// All of these fields are static, so one assignment serves every instance. The static
    /// constructor sets them to null, and each CbVaultClient constructor overwrites the whole set,
    /// so they hold nothing callable until the first instance has been constructed.
    /// </summary>
    public static CreateVaultDelegate CreateVault;
    public static DestroyVaultDelegate DestroyVault;
    public static CheckIndexDelegate CheckIndex;
    public static GetIntegerDelegate GetInteger;
    public static GetIntegerWideDelegate GetIntegerWide;
    public static GetLongDelegate GetLong;
    /// <summary>
    /// Holds the pointer-returning Get import. It serves the 64-bit and date properties, whose
    /// values arrive through the val pointer.
    /// </summary>
    public static GetHandleDelegate GetPointerValue;
    public static GetBoolDelegate GetBool;
    /// <summary>
    /// Holds the ANSI string Get import, even though its delegate type is named for pointers.
    /// </summary>
    public static GetPointerDelegate GetString;
    /// <summary>
    /// Holds the Unicode string Get import; the string properties use it when IsRunningOnMono is
    /// false.
    /// </summary>
    public static GetStringDelegate GetStringUni;
    public static GetArrayDelegate GetArray;
    public static SetIntegerDelegate SetInteger;
    /// <summary>
    /// SetIntegerFlag holds the SetIntAlt import and SetLongValue holds the SetIntFlag import. Like
    /// SetInteger, both reach the same Set export with a 32-bit value.
    /// </summary>
    public static SetIntegerAltDelegate SetIntegerFlag;
    public static SetIntegerFlagDelegate SetLongValue;
    public static SetObjectDelegate SetObjectValue;
    /// <summary>
    /// Carries 64-bit values by reference, as described at SetInt64Delegate.
    /// </summary>
    public static SetInt64Delegate SetInt64Value;
    public static SetBoolDelegate SetBoolValue;
    public static SetStringDelegate SetStringValue;
    public static SetStringUniDelegate SetStringUniValue;
    public static SetHandleDelegate SetHandleValue;
    /// <summary>
    /// Every method wrapper in CbVaultClient.cs goes through this field.
    /// </summary>
    public static DoDelegate DoOperation;
    public static EventStringDelegate EventString;
    public static EventStringUniDelegate EventStringUni;
    /// <summary>
    /// Holds the GetLastErrorCode import, which the property wrappers call after each get.
    /// </summary>
    public static GetLastErrorCodeDelegate GetLastErrorCode;
    /// <summary>
    /// Holds the GetLastError import, whose ANSI message LastErrorMessage copies into a managed
    /// string.
    /// </summary>
    public static GetEventErrorDelegate GetLastError;
    /// <summary>
    /// The constructor binds this field to the SetLastErrorAndCode import.
    /// </summary>
    public static SetEventErrorDelegate GetEventErrorCode;
    /// <summary>
    /// Bound to the GetEventErrorCode import. EventErrorCodeOf calls it, and HandleCallback returns
    /// its result to the native caller.
    /// </summary>
    public static GetErrorCodeDelegate GetEventError;
    /// <summary>
    /// Bound to the GetEventError import, which returns a pointer.
    /// </summary>
    public static GetErrorDelegate SetEventErrorAndCode;
    /// <summary>
    /// Bound to the SetEventErrorAndCode import; SetEventError writes a handler's code and message
    /// through it.
    /// </summary>
    public static SetErrorAndCodeDelegate SetErrorAndCode;

    /// <summary>
    /// Extension-less group: the runtime appends the platform's library suffix, for example .dll,
    /// when probing. CharSet.Ansi marshals string arguments as narrow characters. StdCall changes
    /// code generation only on 32-bit x86, because 64-bit targets have a single calling convention.
    /// </summary>
    [DllImport("cbfsvault22", EntryPoint="CBFSVault_CBVault_Create", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern IntPtr NativeCreate(VaultNativeCallback callback, IntPtr pmyself, string ver, int len);
    [DllImport("cbfsvault22", EntryPoint="CBFSVault_CBVault_Destroy", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeDestroy(IntPtr cppObj);
    [DllImport("cbfsvault22", EntryPoint="CBFSVault_CBVault_CheckIndex", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeCheckIndex(IntPtr cppObj, int propid, int idx);
    /// <summary>
    /// Several declarations bind the same Get export under different names and return types. The
    /// managed signature only tells the marshaler how to read the native return value, so the
    /// caller must pick the matching declaration for each property.
    /// </summary>
    [DllImport("cbfsvault22", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern int NativeGetInt(IntPtr cppObj, int propid, int idx, int len, long* val);
    [DllImport("cbfsvault22", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern int NativeGetIntWide(IntPtr cppObj, int propid, int idx, int len, long* val);
    [DllImport("cbfsvault22", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern int NativeGetLong(IntPtr cppObj, int propid, int idx, int len, long* val);
    [DllImport("cbfsvault22", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern IntPtr NativeGetPtr(IntPtr cppObj, int propid, int idx, int len, long* val);
    /// <summary>
    /// Declared with a bool return, which is read as a 4-byte BOOL.
    /// </summary>
    [DllImport("cbfsvault22", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern bool NativeGetBool(IntPtr cppObj, int propid, int idx, int len, long* val);
    [DllImport("cbfsvault22", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern IntPtr NativeGetStr(IntPtr cppObj, int propid, int idx, int len, long* val);
    /// <summary>
    /// CharSet.Unicode changes no argument marshaling here, because the parameters are only
    /// pointers and integers. What differs is that callers decode the returned pointer as UTF-16.
    /// </summary>
    [DllImport("cbfsvault22", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern IntPtr NativeGetStrUni(IntPtr cppObj, int propid, int idx, int len, long* val);
    /// <summary>
    /// len is passed by pointer so that the native side can write a length back.
    /// </summary>
    [DllImport("cbfsvault22", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern IntPtr NativeGetArray(IntPtr cppObj, int propid, int idx, int* len, long* val);
    /// <summary>
    /// Set is also bound several times; the declarations differ in the type of val and, for
    /// strings, in CharSet.
    /// </summary>
    [DllImport("cbfsvault22", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetInt(IntPtr cppObj, int propid, int idx, int val, int len);
    [DllImport("cbfsvault22", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetIntAlt(IntPtr cppObj, int propid, int idx, int val, int len);
    [DllImport("cbfsvault22", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetIntFlag(IntPtr cppObj, int propid, int idx, int val, int len);
    [DllImport("cbfsvault22", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetObject(IntPtr cppObj, int propid, int idx, object val, int len);
    /// <summary>
    /// ref long passes the address of the caller's 8-byte value.
    /// </summary>
    [DllImport("cbfsvault22", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetInt64(IntPtr cppObj, int propid, int idx, ref long val, int len);
    [DllImport("cbfsvault22", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetBool(IntPtr cppObj, int propid, int idx, bool val, int len);
    /// <summary>
    /// CharSet.Ansi means the system code page on Windows and UTF-8 on Unix-like systems under .NET
    /// Core and Mono. The converted buffer is valid only for the duration of the call.
    /// </summary>
    [DllImport("cbfsvault22", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetStr(IntPtr cppObj, int propid, int idx, string val, int len);
    /// <summary>
    /// With CharSet.Unicode, the same Set export receives a UTF-16 string.
    /// </summary>
    [DllImport("cbfsvault22", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetStrUni(IntPtr cppObj, int propid, int idx, string val, int len);
    [DllImport("cbfsvault22", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetPtr(IntPtr cppObj, int propid, int idx, IntPtr val, int len);
    /// <summary>
    /// The Do export behind every method wrapper. Its IntPtr* and int* arguments are raw addresses
    /// of the caller's stackalloc arrays, which do not move, so nothing is copied or pinned on the
    /// way in.
    /// </summary>
    [DllImport("cbfsvault22", EntryPoint="CBFSVault_CBVault_Do", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern int NativeDo(IntPtr cppObj, int ordinal, int cnt, IntPtr* parr, int* larr, long* llp);
    /// <summary>
    /// EvtStr is bound twice, once per CharSet, so val can be sent in either encoding.
    /// </summary>
    [DllImport("cbfsvault22", EntryPoint="CBFSVault_EvtStr", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern IntPtr NativeEvtStr(IntPtr cppObj, int prop, string val, int sourceCP);
    [DllImport("cbfsvault22", EntryPoint="CBFSVault_EvtStr", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.StdCall)]
    private static extern IntPtr NativeEvtStrUni(IntPtr cppObj, int prop, string val, int sourceCP);
    /// <summary>
    /// The error imports from here to the end of the group take either the native object pointer
    /// alone, or that pointer plus a code and an ANSI message.
    /// </summary>
    [DllImport("cbfsvault22", EntryPoint="CBFSVault_CBVault_GetLastErrorCode", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeGetLastErrorCode(IntPtr cppObj);
    [DllImport("cbfsvault22", EntryPoint="CBFSVault_CBVault_GetLastError", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern IntPtr NativeGetLastError(IntPtr cppObj);
    [DllImport("cbfsvault22", EntryPoint="CBFSVault_CBVault_SetLastErrorAndCode", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetLastErrorAndCode(IntPtr cppObj, int id, string msg);
    [DllImport("cbfsvault22", EntryPoint="CBFSVault_CBVault_GetEventErrorCode", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeGetEventErrorCode(IntPtr cppObj);
    [DllImport("cbfsvault22", EntryPoint="CBFSVault_CBVault_GetEventError", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern IntPtr NativeGetEventError(IntPtr cppObj);
    [DllImport("cbfsvault22", EntryPoint="CBFSVault_CBVault_SetEventErrorAndCode", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetEventErrorAndCode(IntPtr cppObj, int id, string msg);

    /// <summary>
    /// Versioned shared-object group, bound when PlatformDetector.IsUnix() is true. The file name
    /// includes its versioned .so suffix, so that is the name the loader searches for.
    /// </summary>
    [DllImport("libcbfsvault.so.22.0", EntryPoint="CBFSVault_CBVault_Create", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern IntPtr NativeCreate_Linux(VaultNativeCallback callback, IntPtr pmyself, string ver, int len);
    /// <summary>
    /// Each group lists the same exports in the same order, with the same signatures and CharSets.
    /// Only the library name and the method name suffix differ, so any signature change must be
    /// made in all five groups.
    /// </summary>
    [DllImport("libcbfsvault.so.22.0", EntryPoint="CBFSVault_CBVault_Destroy", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeDestroy_Linux(IntPtr cppObj);
    [DllImport("libcbfsvault.so.22.0", EntryPoint="CBFSVault_CBVault_CheckIndex", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeCheckIndex_Linux(IntPtr cppObj, int propid, int idx);
    [DllImport("libcbfsvault.so.22.0", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern int NativeGetInt_Linux(IntPtr cppObj, int propid, int idx, int len, long* val);
    [DllImport("libcbfsvault.so.22.0", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern int NativeGetIntWide_Linux(IntPtr cppObj, int propid, int idx, int len, long* val);
    [DllImport("libcbfsvault.so.22.0", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern int NativeGetLong_Linux(IntPtr cppObj, int propid, int idx, int len, long* val);
    [DllImport("libcbfsvault.so.22.0", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern IntPtr NativeGetPtr_Linux(IntPtr cppObj, int propid, int idx, int len, long* val);
    /// <summary>
    /// Same bool-returning view of the Get export as in the first group.
    /// </summary>
    [DllImport("libcbfsvault.so.22.0", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern bool NativeGetBool_Linux(IntPtr cppObj, int propid, int idx, int len, long* val);
    [DllImport("libcbfsvault.so.22.0", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern IntPtr NativeGetStr_Linux(IntPtr cppObj, int propid, int idx, int len, long* val);
    [DllImport("libcbfsvault.so.22.0", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern IntPtr NativeGetStrUni_Linux(IntPtr cppObj, int propid, int idx, int len, long* val);
    [DllImport("libcbfsvault.so.22.0", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern IntPtr NativeGetArray_Linux(IntPtr cppObj, int propid, int idx, int* len, long* val);
    [DllImport("libcbfsvault.so.22.0", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetInt_Linux(IntPtr cppObj, int propid, int idx, int val, int len);
    [DllImport("libcbfsvault.so.22.0", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetIntAlt_Linux(IntPtr cppObj, int propid, int idx, int val, int len);
    [DllImport("libcbfsvault.so.22.0", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetIntFlag_Linux(IntPtr cppObj, int propid, int idx, int val, int len);
    [DllImport("libcbfsvault.so.22.0", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetObject_Linux(IntPtr cppObj, int propid, int idx, object val, int len);
    [DllImport("libcbfsvault.so.22.0", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetInt64_Linux(IntPtr cppObj, int propid, int idx, ref long val, int len);
    [DllImport("libcbfsvault.so.22.0", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetBool_Linux(IntPtr cppObj, int propid, int idx, bool val, int len);
    [DllImport("libcbfsvault.so.22.0", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetStr_Linux(IntPtr cppObj, int propid, int idx, string val, int len);
    [DllImport("libcbfsvault.so.22.0", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetStrUni_Linux(IntPtr cppObj, int propid, int idx, string val, int len);
    [DllImport("libcbfsvault.so.22.0", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetPtr_Linux(IntPtr cppObj, int propid, int idx, IntPtr val, int len);
    /// <summary>
    /// Do for the versioned shared object; it receives the same cnt+1 slot layout as every other Do
    /// binding.
    /// </summary>
    [DllImport("libcbfsvault.so.22.0", EntryPoint="CBFSVault_CBVault_Do", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern int NativeDo_Linux(IntPtr cppObj, int ordinal, int cnt, IntPtr* parr, int* larr, long* llp);
    [DllImport("libcbfsvault.so.22.0", EntryPoint="CBFSVault_EvtStr", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern IntPtr NativeEvtStr_Linux(IntPtr cppObj, int prop, string val, int sourceCP);
    [DllImport("libcbfsvault.so.22.0", EntryPoint="CBFSVault_EvtStr", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.StdCall)]
    private static extern IntPtr NativeEvtStrUni_Linux(IntPtr cppObj, int prop, string val, int sourceCP);
    [DllImport("libcbfsvault.so.22.0", EntryPoint="CBFSVault_CBVault_GetLastErrorCode", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeGetLastErrorCode_Linux(IntPtr cppObj);
    [DllImport("libcbfsvault.so.22.0", EntryPoint="CBFSVault_CBVault_GetLastError", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern IntPtr NativeGetLastError_Linux(IntPtr cppObj);
    [DllImport("libcbfsvault.so.22.0", EntryPoint="CBFSVault_CBVault_SetLastErrorAndCode", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetLastErrorAndCode_Linux(IntPtr cppObj, int id, string msg);
    [DllImport("libcbfsvault.so.22.0", EntryPoint="CBFSVault_CBVault_GetEventErrorCode", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeGetEventErrorCode_Linux(IntPtr cppObj);
    [DllImport("libcbfsvault.so.22.0", EntryPoint="CBFSVault_CBVault_GetEventError", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern IntPtr NativeGetEventError_Linux(IntPtr cppObj);
    [DllImport("libcbfsvault.so.22.0", EntryPoint="CBFSVault_CBVault_SetEventErrorAndCode", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetEventErrorAndCode_Linux(IntPtr cppObj, int id, string msg);

    /// <summary>
    /// Unversioned base-name group, bound when IsPlatformType3 is true and IsUnix is false. The
    /// runtime tries common variations of a bare name, such as a lib prefix and the platform's
    /// library suffix.
    /// </summary>
    [DllImport("cbfsvault", EntryPoint="CBFSVault_CBVault_Create", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern IntPtr NativeCreate_Generic(VaultNativeCallback callback, IntPtr pmyself, string ver, int len);
    [DllImport("cbfsvault", EntryPoint="CBFSVault_CBVault_Destroy", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeDestroy_Generic(IntPtr cppObj);
    [DllImport("cbfsvault", EntryPoint="CBFSVault_CBVault_CheckIndex", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeCheckIndex_Generic(IntPtr cppObj, int propid, int idx);
    [DllImport("cbfsvault", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern int NativeGetInt_Generic(IntPtr cppObj, int propid, int idx, int len, long* val);
    [DllImport("cbfsvault", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern int NativeGetIntWide_Generic(IntPtr cppObj, int propid, int idx, int len, long* val);
    [DllImport("cbfsvault", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern int NativeGetLong_Generic(IntPtr cppObj, int propid, int idx, int len, long* val);
    [DllImport("cbfsvault", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern IntPtr NativeGetPtr_Generic(IntPtr cppObj, int propid, int idx, int len, long* val);
    [DllImport("cbfsvault", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern bool NativeGetBool_Generic(IntPtr cppObj, int propid, int idx, int len, long* val);
    [DllImport("cbfsvault", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern IntPtr NativeGetStr_Generic(IntPtr cppObj, int propid, int idx, int len, long* val);
    /// <summary>
    /// Unicode Get for the base-name library; as in the first group, the charset matters only to
    /// how the caller decodes the returned pointer.
    /// </summary>
    [DllImport("cbfsvault", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern IntPtr NativeGetStrUni_Generic(IntPtr cppObj, int propid, int idx, int len, long* val);
    [DllImport("cbfsvault", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern IntPtr NativeGetArray_Generic(IntPtr cppObj, int propid, int idx, int* len, long* val);
    [DllImport("cbfsvault", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetInt_Generic(IntPtr cppObj, int propid, int idx, int val, int len);
    [DllImport("cbfsvault", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetIntAlt_Generic(IntPtr cppObj, int propid, int idx, int val, int len);
    [DllImport("cbfsvault", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetIntFlag_Generic(IntPtr cppObj, int propid, int idx, int val, int len);
    [DllImport("cbfsvault", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetObject_Generic(IntPtr cppObj, int propid, int idx, object val, int len);
    [DllImport("cbfsvault", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetInt64_Generic(IntPtr cppObj, int propid, int idx, ref long val, int len);
    [DllImport("cbfsvault", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetBool_Generic(IntPtr cppObj, int propid, int idx, bool val, int len);
    [DllImport("cbfsvault", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetStr_Generic(IntPtr cppObj, int propid, int idx, string val, int len);
    [DllImport("cbfsvault", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetStrUni_Generic(IntPtr cppObj, int propid, int idx, string val, int len);
    [DllImport("cbfsvault", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetPtr_Generic(IntPtr cppObj, int propid, int idx, IntPtr val, int len);
    [DllImport("cbfsvault", EntryPoint="CBFSVault_CBVault_Do", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern int NativeDo_Generic(IntPtr cppObj, int ordinal, int cnt, IntPtr* parr, int* larr, long* llp);
    [DllImport("cbfsvault", EntryPoint="CBFSVault_EvtStr", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern IntPtr NativeEvtStr_Generic(IntPtr cppObj, int prop, string val, int sourceCP);
    [DllImport("cbfsvault", EntryPoint="CBFSVault_EvtStr", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.StdCall)]
    private static extern IntPtr NativeEvtStrUni_Generic(IntPtr cppObj, int prop, string val, int sourceCP);
    [DllImport("cbfsvault", EntryPoint="CBFSVault_CBVault_GetLastErrorCode", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeGetLastErrorCode_Generic(IntPtr cppObj);
    [DllImport("cbfsvault", EntryPoint="CBFSVault_CBVault_GetLastError", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern IntPtr NativeGetLastError_Generic(IntPtr cppObj);
    [DllImport("cbfsvault", EntryPoint="CBFSVault_CBVault_SetLastErrorAndCode", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetLastErrorAndCode_Generic(IntPtr cppObj, int id, string msg);
    [DllImport("cbfsvault", EntryPoint="CBFSVault_CBVault_GetEventErrorCode", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeGetEventErrorCode_Generic(IntPtr cppObj);
    [DllImport("cbfsvault", EntryPoint="CBFSVault_CBVault_GetEventError", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern IntPtr NativeGetEventError_Generic(IntPtr cppObj);
    [DllImport("cbfsvault", EntryPoint="CBFSVault_CBVault_SetEventErrorAndCode", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetEventErrorAndCode_Generic(IntPtr cppObj, int id, string msg);

    /// <summary>
    /// Versioned dylib group, bound when IsMacOS is true and neither earlier test matched.
    /// </summary>
    [DllImport("libcbfsvault.22.0.dylib", EntryPoint="CBFSVault_CBVault_Create", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern IntPtr NativeCreate_Mac(VaultNativeCallback callback, IntPtr pmyself, string ver, int len);
    [DllImport("libcbfsvault.22.0.dylib", EntryPoint="CBFSVault_CBVault_Destroy", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeDestroy_Mac(IntPtr cppObj);
    [DllImport("libcbfsvault.22.0.dylib", EntryPoint="CBFSVault_CBVault_CheckIndex", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeCheckIndex_Mac(IntPtr cppObj, int propid, int idx);
    [DllImport("libcbfsvault.22.0.dylib", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern int NativeGetInt_Mac(IntPtr cppObj, int propid, int idx, int len, long* val);
    [DllImport("libcbfsvault.22.0.dylib", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern int NativeGetIntWide_Mac(IntPtr cppObj, int propid, int idx, int len, long* val);
    [DllImport("libcbfsvault.22.0.dylib", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern int NativeGetLong_Mac(IntPtr cppObj, int propid, int idx, int len, long* val);
    [DllImport("libcbfsvault.22.0.dylib", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern IntPtr NativeGetPtr_Mac(IntPtr cppObj, int propid, int idx, int len, long* val);
    [DllImport("libcbfsvault.22.0.dylib", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern bool NativeGetBool_Mac(IntPtr cppObj, int propid, int idx, int len, long* val);
    [DllImport("libcbfsvault.22.0.dylib", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern IntPtr NativeGetStr_Mac(IntPtr cppObj, int propid, int idx, int len, long* val);
    [DllImport("libcbfsvault.22.0.dylib", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern IntPtr NativeGetStrUni_Mac(IntPtr cppObj, int propid, int idx, int len, long* val);
    [DllImport("libcbfsvault.22.0.dylib", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern IntPtr NativeGetArray_Mac(IntPtr cppObj, int propid, int idx, int* len, long* val);
    [DllImport("libcbfsvault.22.0.dylib", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetInt_Mac(IntPtr cppObj, int propid, int idx, int val, int len);
    [DllImport("libcbfsvault.22.0.dylib", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetIntAlt_Mac(IntPtr cppObj, int propid, int idx, int val, int len);
    [DllImport("libcbfsvault.22.0.dylib", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetIntFlag_Mac(IntPtr cppObj, int propid, int idx, int val, int len);
    [DllImport("libcbfsvault.22.0.dylib", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetObject_Mac(IntPtr cppObj, int propid, int idx, object val, int len);
    [DllImport("libcbfsvault.22.0.dylib", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetInt64_Mac(IntPtr cppObj, int propid, int idx, ref long val, int len);
    [DllImport("libcbfsvault.22.0.dylib", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetBool_Mac(IntPtr cppObj, int propid, int idx, bool val, int len);
    [DllImport("libcbfsvault.22.0.dylib", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetStr_Mac(IntPtr cppObj, int propid, int idx, string val, int len);
    [DllImport("libcbfsvault.22.0.dylib", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetStrUni_Mac(IntPtr cppObj, int propid, int idx, string val, int len);
    [DllImport("libcbfsvault.22.0.dylib", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetPtr_Mac(IntPtr cppObj, int propid, int idx, IntPtr val, int len);
    /// <summary>
    /// Do for the dylib.
    /// </summary>
    [DllImport("libcbfsvault.22.0.dylib", EntryPoint="CBFSVault_CBVault_Do", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern int NativeDo_Mac(IntPtr cppObj, int ordinal, int cnt, IntPtr* parr, int* larr, long* llp);
    [DllImport("libcbfsvault.22.0.dylib", EntryPoint="CBFSVault_EvtStr", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern IntPtr NativeEvtStr_Mac(IntPtr cppObj, int prop, string val, int sourceCP);
    [DllImport("libcbfsvault.22.0.dylib", EntryPoint="CBFSVault_EvtStr", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.StdCall)]
    private static extern IntPtr NativeEvtStrUni_Mac(IntPtr cppObj, int prop, string val, int sourceCP);
    [DllImport("libcbfsvault.22.0.dylib", EntryPoint="CBFSVault_CBVault_GetLastErrorCode", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeGetLastErrorCode_Mac(IntPtr cppObj);
    [DllImport("libcbfsvault.22.0.dylib", EntryPoint="CBFSVault_CBVault_GetLastError", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern IntPtr NativeGetLastError_Mac(IntPtr cppObj);
    [DllImport("libcbfsvault.22.0.dylib", EntryPoint="CBFSVault_CBVault_SetLastErrorAndCode", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetLastErrorAndCode_Mac(IntPtr cppObj, int id, string msg);
    [DllImport("libcbfsvault.22.0.dylib", EntryPoint="CBFSVault_CBVault_GetEventErrorCode", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeGetEventErrorCode_Mac(IntPtr cppObj);
    [DllImport("libcbfsvault.22.0.dylib", EntryPoint="CBFSVault_CBVault_GetEventError", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern IntPtr NativeGetEventError_Mac(IntPtr cppObj);
    [DllImport("libcbfsvault.22.0.dylib", EntryPoint="CBFSVault_CBVault_SetEventErrorAndCode", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetEventErrorAndCode_Mac(IntPtr cppObj, int id, string msg);

    /// <summary>
    /// __Internal makes Mono-based runtimes resolve the entry points from the running executable's
    /// own statically linked symbols instead of loading a separate library file. This group is
    /// bound when IsPlatformType2 is true and the three earlier tests were false.
    /// </summary>
    [DllImport("__Internal", EntryPoint="CBFSVault_CBVault_Create", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern IntPtr NativeCreate_iOS(VaultNativeCallback callback, IntPtr pmyself, string ver, int len);
    [DllImport("__Internal", EntryPoint="CBFSVault_CBVault_Destroy", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeDestroy_iOS(IntPtr cppObj);
    [DllImport("__Internal", EntryPoint="CBFSVault_CBVault_CheckIndex", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeCheckIndex_iOS(IntPtr cppObj, int propid, int idx);
    [DllImport("__Internal", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern int NativeGetInt_iOS(IntPtr cppObj, int propid, int idx, int len, long* val);
    [DllImport("__Internal", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern int NativeGetIntWide_iOS(IntPtr cppObj, int propid, int idx, int len, long* val);
    [DllImport("__Internal", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern int NativeGetLong_iOS(IntPtr cppObj, int propid, int idx, int len, long* val);
    [DllImport("__Internal", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern IntPtr NativeGetPtr_iOS(IntPtr cppObj, int propid, int idx, int len, long* val);
    [DllImport("__Internal", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern bool NativeGetBool_iOS(IntPtr cppObj, int propid, int idx, int len, long* val);
    [DllImport("__Internal", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern IntPtr NativeGetStr_iOS(IntPtr cppObj, int propid, int idx, int len, long* val);
    [DllImport("__Internal", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern IntPtr NativeGetStrUni_iOS(IntPtr cppObj, int propid, int idx, int len, long* val);
    [DllImport("__Internal", EntryPoint="CBFSVault_CBVault_Get", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern IntPtr NativeGetArray_iOS(IntPtr cppObj, int propid, int idx, int* len, long* val);
    [DllImport("__Internal", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetInt_iOS(IntPtr cppObj, int propid, int idx, int val, int len);
    [DllImport("__Internal", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetIntAlt_iOS(IntPtr cppObj, int propid, int idx, int val, int len);
    [DllImport("__Internal", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetIntFlag_iOS(IntPtr cppObj, int propid, int idx, int val, int len);
    [DllImport("__Internal", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetObject_iOS(IntPtr cppObj, int propid, int idx, object val, int len);
    [DllImport("__Internal", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetInt64_iOS(IntPtr cppObj, int propid, int idx, ref long val, int len);
    [DllImport("__Internal", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetBool_iOS(IntPtr cppObj, int propid, int idx, bool val, int len);
    [DllImport("__Internal", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetStr_iOS(IntPtr cppObj, int propid, int idx, string val, int len);
    [DllImport("__Internal", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetStrUni_iOS(IntPtr cppObj, int propid, int idx, string val, int len);
    [DllImport("__Internal", EntryPoint="CBFSVault_CBVault_Set", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetPtr_iOS(IntPtr cppObj, int propid, int idx, IntPtr val, int len);
    /// <summary>
    /// Do for the __Internal group.
    /// </summary>
    [DllImport("__Internal", EntryPoint="CBFSVault_CBVault_Do", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    unsafe private static extern int NativeDo_iOS(IntPtr cppObj, int ordinal, int cnt, IntPtr* parr, int* larr, long* llp);
    [DllImport("__Internal", EntryPoint="CBFSVault_EvtStr", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern IntPtr NativeEvtStr_iOS(IntPtr cppObj, int prop, string val, int sourceCP);
    [DllImport("__Internal", EntryPoint="CBFSVault_EvtStr", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.StdCall)]
    private static extern IntPtr NativeEvtStrUni_iOS(IntPtr cppObj, int prop, string val, int sourceCP);
    [DllImport("__Internal", EntryPoint="CBFSVault_CBVault_GetLastErrorCode", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeGetLastErrorCode_iOS(IntPtr cppObj);
    [DllImport("__Internal", EntryPoint="CBFSVault_CBVault_GetLastError", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern IntPtr NativeGetLastError_iOS(IntPtr cppObj);
    [DllImport("__Internal", EntryPoint="CBFSVault_CBVault_SetLastErrorAndCode", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetLastErrorAndCode_iOS(IntPtr cppObj, int id, string msg);
    [DllImport("__Internal", EntryPoint="CBFSVault_CBVault_GetEventErrorCode", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeGetEventErrorCode_iOS(IntPtr cppObj);
    [DllImport("__Internal", EntryPoint="CBFSVault_CBVault_GetEventError", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern IntPtr NativeGetEventError_iOS(IntPtr cppObj);
    [DllImport("__Internal", EntryPoint="CBFSVault_CBVault_SetEventErrorAndCode", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
    private static extern int NativeSetEventErrorAndCode_iOS(IntPtr cppObj, int id, string msg);

    #region ssleay and libeay
    /// <summary>
    /// X509_TRUST_cleanup from the OpenSSL crypto library. staticinit calls it, together with the
    /// two imports below, only under Mono on Unix or macOS.
    /// </summary>
    [DllImport("crypto", EntryPoint="X509_TRUST_cleanup")]
    protected static extern void X509TrustCleanup();

    /// <summary>
    /// SSL_load_error_strings from the OpenSSL ssl library, called by staticinit.
    /// </summary>
    [DllImport("ssl", EntryPoint="SSL_load_error_strings")]
    protected static extern void SslLoadErrorStrings();

    /// <summary>
    /// zlib's inflateEnd. staticinit passes a null stream, for which zlib returns an error code
    /// without touching any state.
    /// </summary>
    [DllImport("libz", EntryPoint="inflateEnd")]
    protected static extern int InflateEnd(IntPtr strm);
    #endregion
  }
#pragma warning restore CS0219, CS1591, CS1573, CS0612, CS3021, IDE1006
}
