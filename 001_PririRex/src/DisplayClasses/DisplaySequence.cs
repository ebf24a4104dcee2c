namespace PririRex.DisplayClasses
{
   /// <summary>
   /// Holds up to 16 display items shown one after another, each delayed by TimeDelay.
   /// </summary>
   public class DisplaySequence
   {
      int NumberOfItems;
      float TimeDelay; //Delay until the next one appears
      DisplayItem[] DisplayItems = new DisplayItem[16];
   }
}//namespace PririRex.DisplayClasses
