/// <summary>
/// The armour bar is a slider bar like the super bar.
/// </summary>
public class ArmourBarScript : SuperBarScript
{
}
