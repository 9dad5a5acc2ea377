/*
 * Accesses the Windows Credential Manager (advapi32) and the credential prompt (credui) through
 * P/Invoke. SaveCredential copies a password as UTF-16 bytes into unmanaged memory and writes it
 * as a generic credential under a target name. LoadCredential reads that target back and decodes
 * the blob, and DeleteCredential removes it. ShowLoginDialogAsync runs the Windows credential
 * prompt on a thread-pool thread and unpacks the returned buffer into a username and password.
 * Failed loads and cancelled or failed prompts come back as a (null, null) tuple even though the
 * tuple type is declared non-nullable.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;

namespace Pelbenor.ai.Core.Helpers;

public static class CredentialHelper
{

    /// <summary>
    /// Read, write and delete all pass this type, so a target saved here is found only under the
    /// same type.
    /// </summary>
    private const int CRED_TYPE_GENERIC = 1;
    /// <summary>
    /// The persistence value passed to CredWrite, so the stored entry outlives the current logon
    /// session on this machine.
    /// </summary>
    private const int CRED_PERSIST_LOCAL_MACHINE = 2;

    /// <summary>
    /// Flag values for the prompt call. Only GENERIC is passed in this class.
    /// </summary>
    public enum CREDUIWIN
    {
        GENERIC = 0x1,
        CHECKBOX = 0x2,
        AUTHPACKAGE_ONLY = 0x10,
        IN_CRED_ONLY = 0x20,
        ENUMERATE_ADMINS = 0x100,
        ENUMERATE_ENUMERATE_CURRENT_USER = 0x200,
        ENUMERATE_SECURE_PROMPT = 0x1000,
        PREPROMPTING = 0x2000,
        PACK_32_WOW = 0x10000000
    }


    /// <summary>
    /// Sequential Unicode layout mirrors the native structure. cbSize must hold the marshalled size
    /// before the prompt is called.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct CREDUI_INFO
    {
        public int cbSize;
        public IntPtr hwndParent;
        public string pszMessageText;
        public string pszCaptionText;
        public IntPtr hbmBanner;
    }

    [DllImport("credui.dll", CharSet = CharSet.Unicode)]
    public static extern int CredUIPromptForWindowsCredentials(
        ref CREDUI_INFO notUsedHere,
        int authError,
        ref uint authPackage,
        IntPtr InAuthBuffer,
        uint InAuthBufferSize,
        out IntPtr outCredBuffer,
        out uint outCredSize,
        ref bool fSave,
        CREDUIWIN flags);

    [DllImport("credui.dll", SetLastError = true, CharSet = CharSet.Unicode)]
    public static extern bool CredUnPackAuthenticationBuffer(
        int dwFlags,
        IntPtr pAuthBuffer,
        uint cbAuthBuffer,
        StringBuilder pszUserName,
        ref int pcchMaxUserName,
        StringBuilder pszDomainName,
        ref int pcchMaxDomain,
        StringBuilder pszPassword,
        ref int pcchMaxPassword);

    [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
    internal static extern bool CredWrite([In] ref CREDENTIAL userCredential, [In] uint flags);


    /// <summary>
    /// Field order must match the native structure, because PtrToStructure reads it field by field
    /// from the memory CredRead returns.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct CREDENTIAL
    {
        public int Flags;
        public int Type;
        public string TargetName;
        public string Comment;
        public System.Runtime.InteropServices.ComTypes.FILETIME LastWritten;
        public int CredentialBlobSize;
        public IntPtr CredentialBlob;
        public int Persist;
        public int AttributeCount;
        public IntPtr Attributes;
        public string TargetAlias;
        public string UserName;
    }

    [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
    internal static extern bool CredRead(string target, int type, int reservedFlag, out IntPtr credentialPtr);

    [DllImport("advapi32.dll", SetLastError = true)]
    internal static extern void CredFree([In] IntPtr cred);

    [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
    internal static extern bool CredDelete(string target, int type, int flags);

    public static void SaveCredential(string target, string username, string password)
    {
        // Encoding.Unicode uses two bytes per UTF-16 code unit, so "abc" becomes 6 bytes.
        // LoadCredential halves the size to undo this.
        byte[] passwordBytes = Encoding.Unicode.GetBytes(password);
        var cred = new CREDENTIAL
        {
            Type = CRED_TYPE_GENERIC,
            TargetName = target,
            CredentialBlobSize = passwordBytes.Length,
            CredentialBlob = Marshal.AllocHGlobal(passwordBytes.Length),
            Persist = CRED_PERSIST_LOCAL_MACHINE,
            AttributeCount = 0,
            Attributes = IntPtr.Zero,
            TargetAlias = null,
            UserName = username,
            Comment = null,
            Flags = 0
        };

        // The unmanaged buffer exists only for the CredWrite call and is released right after it.
        Marshal.Copy(passwordBytes, 0, cred.CredentialBlob, passwordBytes.Length);
        bool result = CredWrite(ref cred, 0);
        Marshal.FreeHGlobal(cred.CredentialBlob);
    }

    public static (string Username, string Password) LoadCredential(string target)
    {
        try
        {
            if (CredRead(target, CRED_TYPE_GENERIC, 0, out IntPtr credPointer))
            {
                var cred = (CREDENTIAL)Marshal.PtrToStructure(credPointer, typeof(CREDENTIAL))!;
                // The blob size is in bytes, and halving it gives the character count: a 6-byte
                // blob yields 3 characters.
                var password = Marshal.PtrToStringUni(cred.CredentialBlob, cred.CredentialBlobSize / 2);
                var username = cred.UserName;

                // Freed only after the password is read, because CredentialBlob points into the
                // native block this call releases.
                CredFree(credPointer);

                return (username, password)!;
            }
        }
        catch
        {
            // Credential not found or load failed
        }

        // Reached when CredRead reports failure or any exception is thrown. The null-forgiving
        // operator hides that both items are null.
        return (null, null)!;
    }

    public static void DeleteCredential(string target)
    {
        // The result is discarded, so deleting a target that does not exist has no visible effect.
        CredDelete(target, CRED_TYPE_GENERIC, 0);
    }

    public static async Task<(string username, string password)> ShowLoginDialogAsync(string caption, string message)
    {
        // Task.Run moves the modal, blocking prompt off the calling thread.
        return await Task.Run(() =>
        {
            var credui = new CREDUI_INFO
            {
                cbSize = Marshal.SizeOf(typeof(CREDUI_INFO)),
                pszCaptionText = caption,
                pszMessageText = message,
                hwndParent = IntPtr.Zero,
                hbmBanner = IntPtr.Zero
            };

            uint authPackage = 0;
            bool fSave = false;

            var result = CredUIPromptForWindowsCredentials(
                ref credui,
                0,
                ref authPackage,
                IntPtr.Zero,
                0,
                out var outCredBuffer,
                out var outCredSize,
                ref fSave,
                CREDUIWIN.GENERIC);

            // Zero means the user confirmed. Any other result, such as a cancel, falls through to
            // (null, null).
            if (result == 0) // ERROR_SUCCESS
            {
                // Each buffer allows 256 characters. The counts are passed by ref, so the API can
                // update them.
                int maxUser = 256, maxDomain = 256, maxPassword = 256;
                var user = new StringBuilder(maxUser);
                var domain = new StringBuilder(maxDomain);
                var password = new StringBuilder(maxPassword);

                bool success = CredUnPackAuthenticationBuffer(
                    0,
                    outCredBuffer,
                    outCredSize,
                    user,
                    ref maxUser,
                    domain,
                    ref maxDomain,
                    password,
                    ref maxPassword);

                // The prompt's output buffer is COM task memory and is freed whether or not
                // unpacking succeeded.
                Marshal.FreeCoTaskMem(outCredBuffer);

                // The domain is unpacked but not returned; only the user and the password leave
                // the method.
                if (success)
                    return (
                           user.ToString(),
                           password.ToString())!;
            }

            return (null, null)!;
        });
    }
}
