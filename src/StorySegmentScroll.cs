/// <summary>
/// The story scroll screen (outside this code): which level's scroll it shows.
/// </summary>
public static class StorySegmentScroll {
    public static int SCROLL_INDEX = 0;
}
