/*
 * Removes the checkbox from one TreeNode while its siblings keep theirs. It sends the native
 * TVM_SETITEM message with only the state-image bits selected and cleared to zero. The node must
 * belong to a TreeView whose handle exists, because both the node and the tree handles are used.
 * The struct mirrors the Win32 TVITEM layout.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace PSTConverterWizard
{
    public static class TreeViewExtensions
    {
        #region Constants (4)

        private const int TVIF_STATE = 0x8;

        private const int TVIS_STATEIMAGEMASK = 0xf000;

        private const int TV_FIRST = 0x1100;

        /// <summary>
        /// 0x113f equals TV_FIRST + 0x3F. With CharSet.Auto, the struct and the string field
        /// marshal as Unicode on Windows to match this message.
        /// </summary>
        private const int TVM_SETITEM = 0x113f;

        #endregion Constants

        #region Structs (1)

        [StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Auto)]
        private struct NativeTreeItem
        {
            public int Mask;
            public IntPtr ItemHandle;
            public int State;
            public int StateMask;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string Text;
            public int TextMax;
            public int Image;
            public int SelectedImage;
            public int Children;
            public IntPtr Param;
        }

        #endregion Structs
        #region extern methods (1)

        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref NativeTreeItem lParam);
        #endregion extern methods
        #region Public methods (1)
        public static void HideCheckBox(this TreeNode node)
        {
            // The TVIF_STATE mask limits the update to the state field. TVIS_STATEIMAGEMASK
            // selects the state-image index bits, where the checkbox image lives, and State = 0
            // clears it. The SendMessage result is not checked.
            var tvi = new NativeTreeItem
            {
                ItemHandle = node.Handle,
                Mask = TVIF_STATE,
                StateMask = TVIS_STATEIMAGEMASK,
                State = 0
            };
            SendMessage(node.TreeView.Handle, TVM_SETITEM, IntPtr.Zero, ref tvi);
        }
        #endregion Public methods
    }
}
