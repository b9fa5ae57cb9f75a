// Stand-in for HeavyDutyInspector's Comment attribute as some game files name it without importing HeavyDutyInspector
// (global namespace). In files that do import it, this global one is found first; it takes either CommentType.
public enum CommentType { None, Info, Warning, Error }

public class CommentAttribute : HeavyDutyInspector.CommentAttribute
{
    public CommentAttribute(string comment) : base(comment) { }

    public CommentAttribute(string comment, CommentType messageType, int order = 0)
        : base(comment, (HeavyDutyInspector.CommentType)messageType, order) { }

    public CommentAttribute(string comment, HeavyDutyInspector.CommentType messageType, int order = 0)
        : base(comment, messageType, order) { }
}
