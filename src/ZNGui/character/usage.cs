namespace ZNGui.character
{
    // What a GuiCharacter is shown for; the value indexes GuiCharacter.proc.
    public enum usage
    {
        main,
        shop,
        ingame,
    }
}
