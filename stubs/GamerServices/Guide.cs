// Stands in for XNA 4.0's Microsoft.Xna.Framework.GamerServices.Guide, the console's system
// overlay and licence check, which MonoGame lacks. The overlay never shows, message boxes close at
// once with no button chosen, and the game counts as not bought (IsTrialMode is true).
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        public static bool IsVisible
        {
            get { return false; }
        }

        public static bool IsTrialMode
        {
            get { return true; }
        }

        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            CompletedResult result = new CompletedResult(state, null);
            if (callback != null) callback(result);
            return result;
        }

        // No one is there to press a button, so no choice is made.
        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return null;
        }
    }
}
