namespace stage.zombie.spawn
{
    // Spawn position kinds; each value is its slot in function's table of seven.
    public enum type
    {
        viewMinMax,
        viewMinMaxRight,
        viewMinMaxLeft,
        cameraSide,
        cameraSideRight,
        cameraSideLeft,
        inCamera,
    }
}
