/*
 * Defines the fixed set of additional document tasks as shared instances, each with a number, a
 * title and a description. All builds a new list on every call, so a caller that changes the list
 * leaves the static fields untouched. GetById searches that list and gives None for a number that
 * no task has, such as 8.
 */
using System.Collections.Generic;
using System.Linq;
using LanguageExt;

namespace TorvoTor.PerfectIt.DataTypes.Tasks
{
    /// <summary>
    /// The additional tasks, numbered in the order of <see cref="All"/>.
    /// </summary>
    public static class TaskTypes
    {
        /// <summary>
        /// Numbers run from 0 to 7 and match each task's position in All. A new task needs the next
        /// number and the same position in All, so that its number and its place in the list stay
        /// equal.
        /// </summary>
        public static readonly TaskType AcceptTrackedChanges = new TaskType(TaskId.New(0), "Accept tracked changes", "Accepts every tracked change in the document.");
        public static readonly TaskType ClearDocumentProperties = new TaskType(TaskId.New(1), "Clear document properties", "Removes the author and other properties saved with the document.");
        public static readonly TaskType RemoveCommentBoxes = new TaskType(TaskId.New(2), "Remove comment boxes", "Deletes every comment in the document.");
        public static readonly TaskType RemoveSpacesAtEndOfParagraphs = new TaskType(TaskId.New(3), "Remove spaces at end of paragraphs", "Deletes spaces left at the end of paragraphs.");
        public static readonly TaskType RemoveSpacesBeforePunctuation = new TaskType(TaskId.New(4), "Remove spaces before punctuation", "Deletes spaces placed before punctuation marks.");
        public static readonly TaskType TwoSpacesToOne = new TaskType(TaskId.New(5), "Two spaces to one", "Replaces double spaces with single spaces.");
        public static readonly TaskType UpdateCrossReferences = new TaskType(TaskId.New(6), "Update cross-references", "Updates the fields of the document, such as cross-references.");
        public static readonly TaskType UpdateToc = new TaskType(TaskId.New(7), "Update table of contents", "Updates the tables of contents of the document.");

        /// <summary>
        /// Gets every task, in the order they are listed (a new list on each call).
        /// </summary>
        public static List<TaskType> All => new List<TaskType>
        {
            AcceptTrackedChanges,
            ClearDocumentProperties,
            RemoveCommentBoxes,
            RemoveSpacesAtEndOfParagraphs,
            RemoveSpacesBeforePunctuation,
            TwoSpacesToOne,
            UpdateCrossReferences,
            UpdateToc,
        };

        /// <summary>
        /// Finds the task with the number, or None.
        /// </summary>
        public static Option<TaskType> GetById(TaskId id) => All.Find(t => t.Id == id) is TaskType task ? Prelude.Some(task) : Option<TaskType>.None;
    }
}
