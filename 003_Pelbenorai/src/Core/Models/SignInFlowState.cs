using System;

namespace Pelbenor.ai.Core.Models;

/// <summary>
/// Holds one-shot flags for the sign-in flow. Each Consume method reads and clears, so a request
/// affects only the next check.
/// </summary>
public sealed class SignInFlowState
{
    private bool _isRunning;
    private bool _idleInTray;
    private bool _skipChooserOnce;
    private bool _forceChooserOnce;

    /// <summary>
    /// Set by sign-in / account-switch paths to defer the remaining launch steps until
    /// the first real navigation. Cleared by <see cref="ConsumeDeferredLaunchSteps"/>.
    /// </summary>
    private bool _launchStepsDeferred;

    public bool IsRunning => _isRunning;

    /// <summary>
    /// Set by <see cref="MarkIdleInTray"/> and cleared by <see cref="ClearIdleInTray"/>.
    /// </summary>
    public bool IsIdleInTray => _idleInTray;

    /// <summary>
    /// Disposing the returned scope clears IsRunning. Scopes are not counted: nested flows end when
    /// the first scope is disposed, and a second BeginFlow while running just sets the flag again.
    /// </summary>
    public IDisposable BeginFlow()
    {
        _isRunning = true;
        return new FlowScope(this);
    }

    /// <summary>
    /// Skip and force are mutually exclusive; setting one clears the other so the latest request
    /// wins.
    /// </summary>
    public void RequestLoginScreen()
    {
        _skipChooserOnce = true;
        _forceChooserOnce = false;
    }

    public void RequestAccountChooser()
    {
        _forceChooserOnce = true;
        _skipChooserOnce = false;
    }

    /// <summary>
    /// A second call returns false until RequestLoginScreen is called again.
    /// </summary>
    public bool ConsumeSkipChooser()
    {
        var skip = _skipChooserOnce;
        _skipChooserOnce = false;
        return skip;
    }

    public bool ConsumeForceChooser()
    {
        var force = _forceChooserOnce;
        _forceChooserOnce = false;
        return force;
    }

    public void MarkIdleInTray() => _idleInTray = true;
    public void ClearIdleInTray() => _idleInTray = false;

    public void DeferLaunchSteps() => _launchStepsDeferred = true;

    /// <summary>
    /// One-shot read+clear. Returns true exactly once after the matching
    /// <see cref="DeferLaunchSteps"/>.
    /// </summary>
    public bool ConsumeDeferredLaunchSteps()
    {
        var v = _launchStepsDeferred;
        _launchStepsDeferred = false;
        return v;
    }

    private sealed class FlowScope : IDisposable
    {
        private readonly SignInFlowState _owner;
        private bool _disposed;

        internal FlowScope(SignInFlowState owner)
        {
            _owner = owner;
        }

        public void Dispose()
        {
            // Guards repeated Dispose so a stale scope cannot clear the flag twice.
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            // Writes the owner's private field directly; the nested class has access, and no
            // public setter exists.
            _owner._isRunning = false;
        }
    }
}
