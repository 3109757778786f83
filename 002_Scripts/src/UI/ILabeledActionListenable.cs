using System;

namespace UI
{
    //Used to add new actions to be wired up to the generic OK button.
    public interface ILabeledActionListenable
    {
        //Adds an action to button's action stack along with an identifying label.
        void AddLabeledAction(string label, Action action);

        //Removes the top action from the button's action stack and returns it.
        Action PopAction();

        //Sets the action to be wired up to the button if the stack is empty..
        void SetDefaultActionListener(Action action);

        //Removes all actions from the button's action stack.
        void ClearStack();
    }
}
