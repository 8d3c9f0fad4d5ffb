// Each kind of graphic has its own band of z values; a smaller z is drawn in front. From back to
// front: rails, goals and walls, inactive, evil, coloured and flashing droplets, explosions. Each
// call hands out the next value of a band, so overlapping splines of one kind keep a stable order;
// after 100 calls a band starts again at its back. A rail's centre lies 3 in front of its rail, so
// every centre covers every rail.
public static class GlobalOpticalLayers
{
    static int rail, goal, explosion, droppletInactivated, droppletEvil, droppletColored, droppletFlashing;

    static float next(ref int counter, float back)
    {
        counter = (counter + 1) % 100;
        return back - counter * 0.004f;
    }

    public static float getNextRailLayer()
    {
        return next(ref rail, 10f);
    }

    public static float getNextGoalLayer()
    {
        return next(ref goal, 5f);
    }

    public static float getNextDroppletInactivatedLayer()
    {
        return next(ref droppletInactivated, 4f);
    }

    public static float getNextDroppletEvilLayer()
    {
        return next(ref droppletEvil, 3.5f);
    }

    public static float getNextDroppletColoredLayer()
    {
        return next(ref droppletColored, 3f);
    }

    public static float getNextDroppletFlashingLayer()
    {
        return next(ref droppletFlashing, 2.5f);
    }

    public static float getNextGeneralExplosionLayer()
    {
        return next(ref explosion, -1f);
    }
}
