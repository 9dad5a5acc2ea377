namespace Pelbenor.ai.Core.Audio.Recovery;

/// <summary>
/// 擷取恢復策略的動作種類
/// </summary>
public enum CaptureRecoveryActionKind { None, Restart, GiveUp }
