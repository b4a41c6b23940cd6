namespace Host
{
    /// <summary>Physics part 1, chapter 8: the chapter's scene in the chapter frame.</summary>
    public static partial class Scenes
    {
        static partial void AddChapter8()
        {
            Add("PhysHscPart1Ch8", () => Frame(108, 15));
        }
    }
}
