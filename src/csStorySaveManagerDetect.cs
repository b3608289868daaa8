/// <summary>
/// The story save of the Detect variants (DETECT, DETECT2, SUMATORI).
/// </summary>
public class csStorySaveManagerDetect : csStorySaveManager
{
}
