namespace mmp1
{
    public static class Bounds
    {
        /// <summary>
        /// max height in pixels of the Level depending on its height in tiles.
        /// </summary>
        public static float UpperBound { get; private set; }
        /// <summary>
        /// min height in pixels of the Level depending on its height in tiles.
        /// </summary>
        public static float LowerBound { get; private set; }
        /// <summary>
        /// min length in pixels of the Level, which is where the Level starts: 0.
        /// </summary>
        public static float LeftBound { get; private set; }
        /// <summary>
        /// max length in pixels of the Level depending on its width in tiles and where the Level starts, which is 0.
        /// </summary>
        public static float RightBound { get; private set; }
        /// <summary>
        /// Initializes the level Bounds
        /// </summary>
        /// <param name="levelWidth">width of the level in tiles as int</param>
        /// <param name="levelHeight">height of the level in tiles as int</param>
        /// <param name="tileWidth">the width of the tiles as int</param>
        public static void SetBounds(int levelWidth, int levelHeight, int tileWidth)
        {
            UpperBound = (levelHeight + 3) * tileWidth / 2;
            LowerBound = (levelHeight - 3) * tileWidth / 2;
            LeftBound =  0;
            RightBound = levelWidth* tileWidth + LeftBound;
        }
    }
}
