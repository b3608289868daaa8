/// <summary>
/// The story save of THIEF and MONEY, which report the choices made when a scenario ends.
/// </summary>
public class csStorySaveManagerKaitou : csStorySaveManager
{
}
