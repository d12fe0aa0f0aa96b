// Stand-in for NGUI (NGUITools): placeholder until the NGUI stand-in lands.
public static class NGUITools
{
}
