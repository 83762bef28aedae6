// The bridge's own event classes that Module1 hands to the host and that no file of 040 holds yet (declarations only;
// their handlers, which forward the view models' events to the host's FeaturesBridge exports, are written with them).
partial class ViewModelEvents
{
}

partial class ToDoViewModelEvents
{
}

partial class StickyNoteViewModelEvents
{
}

partial class SetUpTasksViewModelEvents
{
}

partial class LeadViewModelEvents
{
}
