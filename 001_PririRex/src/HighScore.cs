namespace PririRex
{
   /// <summary>
   /// One level's record: the best score with its holder's name, and the best time with its
   /// holder's name.
   /// </summary>
   public class HighScore
   {
      public string LevelName;
      public string WinningScoreName;
      public int Score;
      public string WinningTimeName;
      public int Time;
   }//public class HighScore
}//namespace PririRex
