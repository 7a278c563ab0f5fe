// Part of the stand-in of the native sign-in module (Module1) that the sign-in wrappers call: the login state file and the module's memory.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The sign-in module. No sign-in service is reached: a sign-in records an account in the login
/// state file, and every reader answers from that file, so both wrappers in a process (and other
/// processes) see the same login. The account is taken from SIGNIN_USER, SIGNIN_EMAIL,
/// SIGNIN_FIRST_NAME and SIGNIN_LAST_NAME, else from the operating-system user. SIGNIN_STATE_FILE
/// names the state file; without it the file is kept in the user's local application data.
/// </summary>
internal static unsafe partial class Module1
{
    internal const uint TokenLifetime = 60 * 60;

    internal const uint LoginLifetime = 14 * 24 * 60 * 60;

    private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>Frees memory the module handed out (ls or a returned string); null is ignored.</summary>
    internal static void kb(void* block)
    {
        if (block != null)
        {
            Marshal.FreeHGlobal((IntPtr)block);
        }
    }

    /// <summary>Allocates a block of the given size in bytes; null when it cannot.</summary>
    internal static void* ls(UInt64 size)
    {
        if (size > int.MaxValue)
        {
            return null;
        }
        try
        {
            return Marshal.AllocHGlobal((IntPtr)(long)size).ToPointer();
        }
        catch (OutOfMemoryException)
        {
            return null;
        }
    }

    internal static uint Now()
    {
        return (uint)(DateTime.UtcNow - Epoch).TotalSeconds;
    }

    internal static string StateFile()
    {
        string file = Environment.GetEnvironmentVariable("SIGNIN_STATE_FILE");
        if (!string.IsNullOrEmpty(file))
        {
            return Path.GetFullPath(file);
        }
        return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WebServices", "LoginState.json");
    }

    internal static LoginState LoadState()
    {
        string file = StateFile();
        if (!File.Exists(file))
        {
            return new LoginState();
        }
        using (FileStream stream = File.OpenRead(file))
        {
            return (LoginState)new DataContractJsonSerializer(typeof(LoginState)).ReadObject(stream);
        }
    }

    internal static void SaveState(LoginState state)
    {
        string file = StateFile();
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        using (FileStream stream = File.Create(file))
        {
            new DataContractJsonSerializer(typeof(LoginState)).WriteObject(stream, state);
        }
    }

    internal static void DeleteState()
    {
        File.Delete(StateFile());
    }

    internal static bool IsValid(LoginState state)
    {
        return state.IsLoggedIn && Now() < state.LoginExpiry;
    }

    /// <summary>
    /// Records a signed-in account with a new token pair; the token and the login expire a fixed
    /// time after this sign-in.
    /// </summary>
    internal static LoginState SignIn()
    {
        LoginState state = new LoginState();
        string name = Setting("SIGNIN_USER", Environment.UserName);
        int split = name.IndexOfAny(new[] { '.', '_', ' ' });
        state.UserName = name;
        state.Email = Setting("SIGNIN_EMAIL", name.Replace(' ', '.') + "@localhost");
        state.FirstName = Setting("SIGNIN_FIRST_NAME", split < 0 ? name : name.Substring(0, split));
        state.LastName = Setting("SIGNIN_LAST_NAME", split < 0 ? "" : name.Substring(split + 1));
        using (SHA1 sha = SHA1.Create())
        {
            byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(state.Email.ToLowerInvariant()));
            state.UserId = BitConverter.ToString(hash, 0, 8).Replace("-", "");
        }
        state.SignInTime = Now();
        state.LoginExpiry = state.SignInTime + LoginLifetime;
        NewToken(state);
        SaveState(state);
        return state;
    }

    internal static void NewToken(LoginState state)
    {
        state.AccessToken = RandomText(24);
        state.TokenSecret = RandomText(24);
        state.TokenExpiry = Now() + TokenLifetime;
    }

    internal static string RandomText(int bytes)
    {
        byte[] data = new byte[bytes];
        using (RandomNumberGenerator random = RandomNumberGenerator.Create())
        {
            random.GetBytes(data);
        }
        return Convert.ToBase64String(data);
    }

    private static string Setting(string variable, string fallback)
    {
        string value = Environment.GetEnvironmentVariable(variable);
        return string.IsNullOrEmpty(value) ? fallback : value;
    }

    internal static string Text(char* text)
    {
        return text == null ? null : new string(text);
    }

    /// <summary>
    /// The two-call pattern of the readers: the result is the length of the text without the
    /// terminator; when a buffer is given, as much as fits before the terminator is copied.
    /// </summary>
    internal static int CopyOut(string text, char* buffer, int size)
    {
        text = text ?? "";
        if (buffer != null && size > 0)
        {
            int count = Math.Min(text.Length, size - 1);
            for (int i = 0; i < count; i++)
            {
                buffer[i] = text[i];
            }
            buffer[count] = '\0';
        }
        return text.Length;
    }

    /// <summary>A copy of the text in module memory, for the caller to free with kb; null stays null.</summary>
    internal static char* Allocate(string text)
    {
        if (text == null)
        {
            return null;
        }
        char* block = (char*)ls((UInt64)(text.Length + 1) * 2);
        CopyOut(text, block, text.Length + 1);
        return block;
    }
}

/// <summary>The content of the login state file.</summary>
[DataContract]
internal sealed class LoginState
{
    [DataMember] public string UserId;
    [DataMember] public string UserName;
    [DataMember] public string Email;
    [DataMember] public string FirstName;
    [DataMember] public string LastName;
    [DataMember] public string AccessToken;
    [DataMember] public string TokenSecret;
    [DataMember] public uint SignInTime;
    [DataMember] public uint TokenExpiry;
    [DataMember] public uint LoginExpiry;
    /// <summary>Set by a browser login that has started and not yet completed.</summary>
    [DataMember] public string RequestToken;
    /// <summary>The ids and paths shared by the signed-in user.</summary>
    [DataMember] public System.Collections.Generic.List<string> Shared;

    public bool IsLoggedIn
    {
        get { return !string.IsNullOrEmpty(UserId); }
    }
}
