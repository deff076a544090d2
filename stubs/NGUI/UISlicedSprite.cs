// Stand-in for NGUI 2.x's UISlicedSprite: a nine-sliced UISprite; the same data as a sprite here.
public class UISlicedSprite : UISprite
{
}
