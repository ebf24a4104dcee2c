namespace PririRex.CharClasses
{
    /// <summary>
    /// One parsed keyframe script string: a command word (a Commands name, any case) and its
    /// parameters, separated by spaces. SetAnim, ChoseAnim, PlaySound and AI take a word; the
    /// rest take up to two whole numbers, e.g. "goto 3", "playsound Whoosh", "ifskillgoto 2 5".
    /// </summary>
    public class ScriptLine
    {
        public Commands Command;
        public string SParam = "";
        public int IParam;
        public int IParam2;

        public ScriptLine(string line)
        {
            string[] split = line.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);

            Command = (Commands)System.Enum.Parse(typeof(Commands), split[0], true);

            switch (Command)
            {
                case Commands.SetAnim:
                case Commands.ChoseAnim:
                case Commands.PlaySound:
                case Commands.AI:
                    SParam = split[1];
                    break;

                default:
                    if (split.Length > 1) IParam = int.Parse(split[1]);
                    if (split.Length > 2) IParam2 = int.Parse(split[2]);
                    break;
            }
        }
    }
}
