/*
 * Lists three kinds of dialog: alert, confirm or custom.
 */
using System.Windows;

namespace belviVik.API
{
    public enum DialogType
    {
        Alert,
        Confirm,
        Custom
    }
}
