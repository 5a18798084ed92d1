using System;
using System.Collections.Generic;
using Domino;

namespace MailsDaddy
{
    /// <summary>
    /// Orders views by name, so a folder ("Projects") comes before its subfolders
    /// ("Projects\Q1") and the tree can find the parent when a subfolder is added.
    /// </summary>
    public class NotesViewComparer : IComparer<NotesView>
    {
        public int Compare(NotesView x, NotesView y)
        {
            return string.CompareOrdinal(x.Name, y.Name);
        }
    }
}
