/*
 * Keeps edit records in two ArrayList stacks: Undo moves the newest undo record onto the redo
 * stack, Redo moves it back, and GetLastUndo or GetLastRedo peek at each top.
 */
using System.Collections;

namespace NotePad.Classes.Undo
{
    class TNotePadUndo
    {
        private ArrayList FUndoData;
        private ArrayList FRedoData;

        public TNotePadUndo()
        {
            FUndoData = new ArrayList();
            FRedoData = new ArrayList();
            Clear();
        }

        public void Clear()
        {
            FUndoData.Clear();
            FRedoData.Clear();
        }

        public void Add(TUndoData Value)
        {
            FUndoData.Add(Value);
            // Recording a new edit drops the redo history, so records undone before it can no
            // longer be redone.
            FRedoData.Clear();
        }

        public bool CanRedo
        {
            get { return (FRedoData.Count > 0); }
        }

        public bool CanUndo
        {
            get { return (FUndoData.Count > 0); }
        }

        public void Redo()
        {
            // Call only when CanRedo is true, because an empty list gives index -1 and throws.
            FUndoData.Add(FRedoData[FRedoData.Count - 1]);
            FRedoData.RemoveAt(FRedoData.Count - 1);
        }

        public void Undo()
        {
            // Call only when CanUndo is true.
            FRedoData.Add(FUndoData[FUndoData.Count - 1]);
            FUndoData.RemoveAt(FUndoData.Count - 1);
        }

        public TUndoData GetLastRedo()
        {
            return (TUndoData)FRedoData[FRedoData.Count - 1];
        }

        public TUndoData GetLastUndo()
        {
            return (TUndoData)FUndoData[FUndoData.Count - 1];
        }

    }
}
