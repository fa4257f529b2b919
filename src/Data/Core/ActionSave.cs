/*
 * Names the two kinds of save, Insert and Update.
 */
namespace SoldeVex.PriveBex.Data.Core
{
    public enum ActionSave
    {
        Insert,
        Update
    }
}
