/*
 * Plain data record for one edit, stored and moved between TNotePadUndo's two stacks.
 */
namespace NotePad.Classes.Undo
{
    class TUndoData
    {
        public int Position;
        public int SelStartBefore;
        public int SelEndBefore;
        public int CaretAfter;
        public string Deleted;
        public string Added;
    }
}
