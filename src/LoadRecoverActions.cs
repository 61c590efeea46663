/*
 * Holds the recovery handlers a failed load stream can run, one per ActionType plus the
 * toMaintenanceTG variant. Each handler calls setError, directly or through noAction, which logs a
 * warning, appends the action to the source's RecoverActions and sets its error text; it then
 * shows a dialog built from a comma-separated message, adds a state, or reloads. Dialog buttons
 * lead either to toRetry, which calls Reload on the source, or to a fresh LLState_BootFrame.
 * RecoverActions therefore grows with every handler run, so a retry after a dialog leaves both
 * entries.
 */
using System;
using System.Collections.Generic;

public static class LoadRecoverActions
{
    public enum ActionType : int
    {
        toError,
        noAction,
        toTitle,
        toVersionUp,
        toLogin,
        toRetry,
        toMaintenance,
        toResetAccount,
    }

    public static Action<ILoadStreamInfo> toError = (info) =>
    {
        setError(info, ActionType.toError);
        // The message is split on commas: fields 0 and 1 go to the dialog, field 2 is the button
        // text, so it needs at least three fields. With a null info the code passed is "empty".
        var pair = Messages.get(BackGroundFrame.getInstance().transform, "RecoverActions.toError", (info != null) ? info.errorInfo.code : "empty").Split(',');
        DialogController.setActive(new string[] { pair[0], pair[1] }, new Dictionary<DialogController.selector, DialogController.Customize>() { { DialogController.selector.submit, new DialogController.Customize() { text = pair[2], action = () =>
        {
            DialogController.setActive(false);
            BackGroundFrame.next_state = new LLState_BootFrame();
        } } } });
    };

    public static Action<ILoadStreamInfo> noAction = (info) =>
    {
        setError(info, ActionType.noAction);
        // Undoes what setError just wrote, so the only lasting effect is the logged warning. info
        // must not be null here.
        info.From.error = null;
        info.From.RecoverActions.Clear();
    };

    public static Action<ILoadStreamInfo> toVersionUp = (info) =>
    {
        setError(info, ActionType.toVersionUp);
        var pair = Messages.get(BackGroundFrame.getInstance().transform, "RecoverActions.toVersionUp", (info != null) ? info.errorInfo.code : "empty").Split(',');
        DialogController.setActive(new string[] { pair[0], pair[1] }, new Dictionary<DialogController.selector, DialogController.Customize>() { { DialogController.selector.submit, new DialogController.Customize() { text = pair[2], action = () =>
        {
            PluginInterface.LaunchAppStore(LoaderSetting.instance.android_bundleIdentifier);
        } } } });
    };

    public static Action<ILoadStreamInfo> toTitle = (info) =>
    {
        setError(info, ActionType.toTitle);
        var pair = Messages.get(BackGroundFrame.getInstance().transform, "RecoverActions.toTitle", (info != null) ? info.errorInfo.code : "empty").Split(',');
        // Needs four comma fields: yes retries the same load, no unpauses a paused battle and
        // returns to boot.
        DialogController.setActive(new string[] { pair[0], pair[1] }, new Dictionary<DialogController.selector, DialogController.Customize>() { { DialogController.selector.yes, new DialogController.Customize() { text = pair[2], action = () =>
        {
            DialogController.setActive(false);
            toRetry(info);
        } } }, { DialogController.selector.no, new DialogController.Customize() { text = pair[3], action = () =>
        {
            if ((BattleSystem.Instance != null) && (BattleSystem.Instance.IsPause))
            {
                BattleSystem.Instance.ReqPause(false);
            }
            DialogController.setActive(false);
            BackGroundFrame.next_state = new LLState_BootFrame();
        } } } });
    };

    public static Action<ILoadStreamInfo> toLogin = (info) =>
    {
        setError(info, ActionType.toLogin);
        // The session is cleared and a wait is raised under the info's hash code; when the login
        // state runs its action, it removes itself, retries the load and releases the wait with
        // the same hash, so the raise and release match.
        var loginState = new LLState_LoginCheck(true);
        loginState.execute_action = () =>
        {
            LocationEntityBase<LoginCheck>.RemoveLocation(loginState);
            toRetry(info);
            LoadBase.isWaiting(false, info.GetHashCode());
        };
        Account.clearSession();
        LoadBase.isWaiting(true, info.GetHashCode());
        BackGroundFrame.additive_state = loginState;
    };

    public static Action<ILoadStreamInfo> toRetry = (info) =>
    {
        // Records toRetry before reloading, so a retry reached from another dialog adds a second
        // entry after the first.
        setError(info, ActionType.toRetry);

        info.From.Reload();
    };

    public static Action<ILoadStreamInfo> toMaintenance = (info) =>
    {
        setError(info, ActionType.toMaintenance);
        var pair = Messages.get(BackGroundFrame.getInstance().transform, "RecoverActions.toMaintenance", (info != null) ? info.errorInfo.code : "empty").Split(',');
        DialogController.setActive(new string[] { pair[0], pair[1] }, new Dictionary<DialogController.selector, DialogController.Customize>() {
            { DialogController.selector.yes, new DialogController.Customize() { text = pair[2], action = () =>
            {
                DialogController.setActive(false);
                toRetry(info);
            } } },
            { DialogController.selector.no, new DialogController.Customize() { text = pair[3], action = () =>
            {
                DialogController.setActive(false);
                BackGroundFrame.next_state = new LLState_BootFrame();
            } } }
        });
    };

    /// <summary>
    /// Records toMaintenance like the dialog version, but opens a maintenance state whose action
    /// goes back to boot instead of offering a retry.
    /// </summary>
    public static Action<ILoadStreamInfo> toMaintenanceTG = (info) =>
    {
        setError(info, ActionType.toMaintenance);
        Action action = () =>
        {
            BackGroundFrame.next_state = new LLState_BootFrame();
        };
        BackGroundFrame.additive_state = new LLState_ServerMaintenance(action);
    };

    public static Action<ILoadStreamInfo> toResetAccount = (info) =>
    {
        // While a takeover state is open, the account reset is skipped and the error is cleared
        // through noAction.
        var tkstate = BackGroundFrame.getInstance().getAdditionStateInstance<LLState_Takeover>();
        if(tkstate != null)
        {
            noAction(info);
            return;
        }

        setError(info, ActionType.toResetAccount);
        // The message is filled with the response's result code and data status, and like the
        // others needs four comma fields.
        var pair = getMessageNoaccount(info.From.response_container.result_code, info.From.response_container.data_status);
        DialogController.setActive(new string[] { pair[0], pair[1] }, new Dictionary<DialogController.selector, DialogController.Customize>() { { DialogController.selector.yes, new DialogController.Customize() { text = pair[2], action = () =>
        {
            DialogController.setActive(false);
            // Yes wipes the stored account and creation state before rebooting.
            Account.DeleteAll();
            LLState_CreateAccount.FuncReset();
            BackGroundFrame.next_state = new LLState_BootFrame();
        } } }, { DialogController.selector.no, new DialogController.Customize() { text = pair[3], action = () =>
        {
            Action disableMessage = () => {
                BackGroundFrame.next_state = new LLState_BootFrame();
                Singleton<QueboxCollection>.ClearInstance();
                Debug.Log($"QueboxCollection.ClearInstance");
            };
            // The boot transition and clearing of the QueboxCollection instance are handed to
            // DialogController.setActive with false rather than run here.
            DialogController.setActive(false, disableMessage);
        } } } });
    };

    static void setError(ILoadStreamInfo info, ActionType t)
    {
        Debug.LogWarning("RecoverActions: {0}   {1}", t.ToString(), (info != null) ? info.From.GetType().ToString() : "null");
        // A null info is only logged; there is no source to record on.
        if (info != null)
        {
            info.From.RecoverActions.Add(t);
            info.From.error = t.ToString();
        }
    }

    static string[] getMessageNoaccount(params object[] obj)
    {
        // A null argument array is replaced by an empty one before formatting.
        return Messages.get(BackGroundFrame.getInstance().transform, "LoadJsons_LoginCheckparams.noaccount", obj ?? new object[0]).Split(',');
    }
}
