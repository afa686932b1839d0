/*
 * Role poses; UIRoleMediator plays the animator state that has the same name.
 */
namespace Client.System
{
    public enum MotionState { Idle, Battle_Win, Battle_Fail }
}
