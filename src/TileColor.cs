public enum TileColor
{
    BLACK,
    WHITE
}
