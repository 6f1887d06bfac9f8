/// <summary>
/// Static stage counts: stages per style and total stages.
/// </summary>
public class GameDefine
{
    public static int STAGE_COUNT_PER_STYLE = 4;
    public static int TOTAL_STAGE_COUNT = 4;
}
