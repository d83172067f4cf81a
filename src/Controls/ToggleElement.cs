/*
 * A view with a two-way IsChecked value that runs its bound command whenever that value changes.
 * Setting IsChecked raises OnChecked, which passes the current Command and CommandParameter to
 * Execute. Execute does nothing for a null command and runs the command only when CanExecute
 * accepts the parameter. The command fires on changes to both true and false, and does not fire
 * when the new value equals the current one.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Controls
{
    public class ToggleElement : View
    {
        /// <summary>
        /// Defaults to false, and the OnChecked callback is the only link between the toggle state
        /// and the command.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty =
        BindableProperty.Create("IsChecked",
                                typeof(bool),
                                typeof(ToggleElement),
                                false,
                                BindingMode.TwoWay,
                                propertyChanged: OnChecked);

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(
                                                                 propertyName: "Command",
                                                                   returnType: typeof(ICommand),
                                                                   declaringType: typeof(ToggleElement),
                                                                   defaultValue: default(ICommand),
                                                                   defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty CommandParameterProperty =
                        BindableProperty.Create(propertyName: "CommandParameter",
                                                returnType: typeof(object),
                                                declaringType: typeof(ToggleElement),
                                                defaultValue: default(object),
                                                defaultBindingMode: BindingMode.TwoWay);

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// Returns without doing anything when the command is null; otherwise the same parameter
        /// goes to both CanExecute and Execute, so a command that rejects it is skipped.
        /// </summary>
        public static void Execute(ICommand command, object commandParameter)
        {
            if (command == null)
            {
                return;
            }

            if (command.CanExecute(commandParameter))
            {
                command.Execute(commandParameter);
            }
        }

        /// <summary>
        /// Ignores both the old and new values and passes only CommandParameter, so a command that
        /// needs the direction of the change has to read IsChecked itself.
        /// </summary>
        static void OnChecked(BindableObject bindable, object oldValue, object newValue)
        {
            Execute(((ToggleElement)bindable).Command, ((ToggleElement)bindable).CommandParameter);
        }

        public ToggleElement()
        {

        }
    }
}
