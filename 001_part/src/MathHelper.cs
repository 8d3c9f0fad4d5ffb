namespace rails
{
    public static class MathHelper
    {
        public static int minusOneOrOne()
        {
            return UnityEngine.Random.Range(0, 2) * 2 - 1;
        }

        public static int randomSign()
        {
            return minusOneOrOne();
        }
    }
}
