/*
 * Keeps the journal as a list of dialogs, each holding entries made of a character name and text.
 * Dialogs are looked up by name, inserted from a sentence list, and the whole list is loaded from
 * or saved to a file through the XML helper.
 */
using System;
using System.Collections.Generic;

using ObneZa.Storyengine;
using ObneZa.libfunc;

namespace ObneZa.Journal
{
    [Serializable]
    public class JournalMgr
    {
        public List<JournalDialog> Dialogs;
        public string FigurToken;

        public JournalMgr()
        {
            Dialogs = new List<JournalDialog>();
        }

        /// <summary>
        /// Linear search that returns the first dialog whose name matches, or null if none does.
        /// </summary>
        public JournalDialog GetDialog(string _dialogName)
        {
            foreach (JournalDialog dialog in Dialogs)
            {
                if (dialog.DialogName == _dialogName)
                    return dialog;
            }

            return null;
        }

        public void InsertDialog(string _name, string _locaName, SentenceList _sentences)
        {
            // A name that already exists is ignored: the existing dialog is left unchanged and the
            // given sentences are dropped.
            if (GetDialog(_name) != null)
                return;

            JournalDialog newdialog = new JournalDialog(_name, _locaName);
            Dialogs.Add(newdialog);

            JournalDialogEntry newentry;
            // Each sentence becomes one entry, in the order of the sentence list.
            foreach (Sentence s in _sentences.Sentences)
            {
                newentry = new JournalDialogEntry(s.CharName, s.Text);
                newdialog.Entries.Add(newentry);
            }
        }

        public bool LoadJournal(string _filename)
        {
            // Dialogs is passed as the out target, so a load replaces the whole list rather than
            // merging into it.
            if (CodeUtils.XmlUtils.Deserialize<List<JournalDialog>>(_filename, out Dialogs) == false)
                return false;

            return true;
        }

        public bool SaveJournal(string _filename)
        {
            if (CodeUtils.XmlUtils.Serialize<List<JournalDialog>>(_filename, Dialogs) == false)
                return false;

            return true;
        }
    }   // class
}   // namespace
