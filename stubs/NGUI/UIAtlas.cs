// Stand-in for NGUI: UIAtlas, the type only.
public class UIAtlas
{
}
