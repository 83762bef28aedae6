using System;
using System.Runtime.InteropServices;

namespace Intuit.SYBEVAN.DataHelper.QBMessaging{
/// <summary>
/// Win32 declarations used to register and broadcast window messages.
/// </summary>
public class InterProcessCommunication
{
    /// <summary>
    ///     Registers a new message  for use in SendMessage and PostMessage methods.
    /// </summary>
    /// <param name="lpString"> Pointer to a null-terminated string that specifies the message to be registered. </param>
    [DllImport("user32.dll", EntryPoint = "RegisterWindowMessage")]
    public static extern uint RegisterWindowMessage([MarshalAs (UnmanagedType.LPStr)] string lpString);

    /// <summary>
    /// Flags used to modify the BroadcastSystemMessage function's behavior.
    /// </summary>
    [Flags]
    public enum MessageBroadcastFlags : uint
    {
        /// <summary>
        /// Query the process to determine if it can receive the message.
        /// </summary>
        BSF_QUERY = 0x00000001,
        /// <summary>
        /// Prevent the message from being sent to the task that sent it.
        /// </summary>
        BSF_IGNORECURRENTTASK = 0x00000002,
        /// <summary>
        /// Write the contents of the disk cache to the disk after the message has been sent.
        /// </summary>
        BSF_FLUSHDISK = 0x00000004,
        /// <summary>
        /// BroadcastSystemMessage shouldn't wait for a process that is not responding. Otherwise, it waits until the call to SendMessageTimeout times out; the default time-out period is 60 seconds.
        /// </summary>
        BSF_NOHANG = 0x00000008,
        /// <summary>
        /// Post the messages and return without waiting for the recipients to process the message.
        /// </summary>
        BSF_POSTMESSAGE = 0x00000010,
        /// <summary>
        /// The values from here on follow the bit values used by the BroadcastSystemMessage flags.
        /// </summary>
        BSF_FORCEIFHUNG = 0x00000020,
        BSF_NOTIMEOUTIFNOTHUNG = 0x00000040,
        BSF_ALLOWSFW = 0x00000080,
        /// <summary>
        /// Notify the recipient by means of an NfyProc callback.
        /// </summary>
        BSF_SENDNOTIFYMESSAGE = 0x00000100,
        BSF_RETURNHDESK = 0x00000200,
        BSF_LUID = 0x00000400
    }

    /// <summary>
    /// The different recipients of a broadcased message.
    /// </summary>
    [Flags]
    public enum MessageBroadcastRecipients : uint
    {
        /// <summary>
        /// Send the message to all system components including installable drivers, network drivers, and system-level services.
        /// </summary>
        BSM_ALLCOMPONENTS = 0x00000000,

        /// <summary>
        /// Send the message to virtual device drivers.
        /// </summary>
        BSM_VXDS = 0x00000001,

        /// <summary>
        /// Send the message to network drivers.
        /// </summary>
        BSM_NETDRIVER = 0x00000002,

        /// <summary>
        /// Send the message to installable drivers.
        /// </summary>
        BSM_INSTALLABLEDRIVERS = 0x00000004,

        /// <summary>
        /// Send the message to Windows-based applications.
        /// </summary>
        BSM_APPLICATIONS = 0x00000008,

        /// <summary>
        /// Send the message to all desktops. This flag is valid only when the caller has a SE_TCB_NAME privilege.
        /// </summary>
        BSM_ALLDESKTOPS = 0x00000010,
    }

    /// <summary>
    /// Broadcasts a message to the specified recipients.
    /// </summary>
    /// <param name="dwFlags"> Browadcast flags to use. </param>
    /// <param name="lpdwRecipients"> See recipients flags above. </param>
    /// <param name="uiMessage"> Broadcast message type. </param>
    /// <param name="wParam"> Message waParam paramter. </param>
    /// <param name="lParam"> Message lParam paramter. </param>
    [DllImport("user32.dll", EntryPoint = "BroadcastSystemMessage", SetLastError = true)]
    public static extern int BroadcastSystemMessageRecipients(
        MessageBroadcastFlags dwFlags,
        ref MessageBroadcastRecipients lpdwRecipients,
        uint uiMessage,
        uint wParam,
        uint lParam
        );

    /// <summary>
    /// Broadcasts a message to the specified recipients.
    /// </summary>
    /// <param name="dwFlags"> Browadcast flags to use. </param>
    /// <param name="uiMessage"> Broadcast message type. </param>
    /// <param name="wParam"> Message waParam paramter. </param>
    /// <param name="lParam"> Message lParam paramter. </param>
    [DllImport("user32.dll", EntryPoint = "BroadcastSystemMessage", SetLastError = true)]
    public static extern int BroadcastSystemMessage(
        MessageBroadcastFlags dwFlags,
        IntPtr lpdwRecipients,
        uint uiMessage,
        uint wParam,
        uint lParam
        );
}
}
