// The particle type of the current bullet's hit.
public class bullet
{
    public static int PartileType;
}
