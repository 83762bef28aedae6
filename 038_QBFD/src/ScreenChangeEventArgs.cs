/*
 * Immutable event payload naming the Screen to show next; ShowWizard passes NextScreen straight to
 * SetScreen.
 */
using System;
using Utilities;

namespace QBFD
{
    public class ScreenChangeEventArgs: EventArgs
    {
        private readonly Screen nextScreen;
        public ScreenChangeEventArgs(Screen screen)
        {
            nextScreen = screen;
        }

        public Screen NextScreen 
        {
            get { return nextScreen; }
        }
    }
}
