// Stand-in for the Actipro ribbon assembly: runs a control's Command with a given parameter, as
// the ribbon controls do for check boxes and galleries.
using System.Windows;
using System.Windows.Input;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    internal static class CommandRunner
    {
        public static void Execute(ICommandSource source, object parameter)
        {
            ICommand command = source.Command;
            if (command == null)
            {
                return;
            }

            var routedCommand = command as RoutedCommand;
            if (routedCommand != null)
            {
                IInputElement target = source.CommandTarget ?? source as IInputElement;
                if (routedCommand.CanExecute(parameter, target))
                {
                    routedCommand.Execute(parameter, target);
                }
            }
            else if (command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }
    }
}
