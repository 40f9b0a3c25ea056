namespace System.Windows.Forms.Components
{
    using System.Windows.Forms;

    public static class CtrlHandlers
    {
        /// <summary>
        /// Forbids copy, cut and paste in the text box: its shortcut keys and its context menu.
        /// </summary>
        public static void SetControlForbiddenCCP(TextBox ctrl)
        {
            ctrl.ShortcutsEnabled = false;
            // An empty menu takes the place of the default edit menu.
            ctrl.ContextMenu = new ContextMenu();
        }
    }
}
