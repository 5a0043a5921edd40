using System.Windows.Input;

namespace App.Services
{
    public static class CommandExtension
    {
        /// <summary>
        /// Runs the command only when it can run with this parameter.
        /// </summary>
        public static void TryExecute(this ICommand command, object? parameter = null)
        {
            if (command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }
    }
}
