using System.Collections.Generic;
using System.Linq;
using LanguageExt;
using TorvoTor.PerfectIt.Core.DataTypes.Tasks;

namespace TorvoTor.PerfectIt.DataTypes.Tasks;

/// <summary>
/// The finalisation tasks, in the order the task list shows them; a task's id is its place in
/// that list.
/// </summary>
public static class TaskTypes
{
    public static TaskType AcceptTrackedChanges { get; } = New(0, "Accept tracked changes", "Accepts every tracked change in the document.");
    public static TaskType ClearDocumentProperties { get; } = New(1, "Clear document properties", "Removes the author and other properties from the document.");
    public static TaskType RemoveCommentBoxes { get; } = New(2, "Remove comment boxes", "Deletes every comment in the document.");
    public static TaskType RemoveSpacesAtEndOfParagraphs { get; } = New(3, "Remove spaces at end of paragraphs", "Deletes spaces before each paragraph mark.");
    public static TaskType RemoveSpacesBeforePunctuation { get; } = New(4, "Remove spaces before punctuation", "Deletes spaces before commas, full stops and other punctuation.");
    public static TaskType TwoSpacesToOne { get; } = New(5, "Change two spaces to one", "Replaces double spaces with single spaces.");
    public static TaskType UpdateCrossReferences { get; } = New(6, "Update cross-references", "Updates the cross-reference fields.");
    public static TaskType UpdateToc { get; } = New(7, "Update tables of contents", "Updates the tables of contents.");

    private static TaskType New(int id, string name, string description) =>
        new TaskType(TaskId.New(id), name, description);

    public static List<TaskType> All => new List<TaskType>
    {
        AcceptTrackedChanges, ClearDocumentProperties, RemoveCommentBoxes, RemoveSpacesAtEndOfParagraphs,
        RemoveSpacesBeforePunctuation, TwoSpacesToOne, UpdateCrossReferences, UpdateToc,
    };

    public static Option<TaskType> GetById(TaskId id) => All.Where(t => t.Id.Equals(id)).HeadOrNone();
}
