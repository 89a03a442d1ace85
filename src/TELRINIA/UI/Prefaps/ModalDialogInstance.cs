namespace TELRINIA.UI.Prefaps
{
    /// <summary>
    /// The dialog component on the scene's ModalPanel object, added on first use.
    /// </summary>
    public class ModalDialogInstance : ModalDialog
    {
        public static ModalDialogInstance Instance
        {
            get { return Init(); }
        }

        public static ModalDialogInstance Init()
        {
            ModalPanel panel = ModalPanel.Instance();
            ModalDialogInstance dialog = panel.GetComponent<ModalDialogInstance>();
            if (dialog == null)
            {
                dialog = panel.gameObject.AddComponent<ModalDialogInstance>();
            }
            return dialog;
        }
    }
}
