/// <summary>
/// Holds the owning FSMStateMachine and gives empty enter, execute and exit hooks to override.
/// </summary>
public class FSMBaseState
{
		public FSMStateMachine stateMachine;

		public FSMBaseState(FSMStateMachine stateMachine)
		{
				this.stateMachine = stateMachine;
		}

		public virtual void DoEnter(){}
		public virtual void DoExecute(){}
		public virtual void DoExit(){}
}
