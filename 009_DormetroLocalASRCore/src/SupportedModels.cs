/*
 * Maps each engine factory type to the model IDs it uses in three roles (main candidates,
 * required, optional). Each list is filtered through Gate when the class is initialized, so only
 * IDs in Released survive. All is the de-duplicated union of every role list. For looks up a
 * factory's requirement by type. EnumerateLocalInfos walks All against a ModelStore and yields the
 * models it finds there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dormetro.LocalASR.Core.Cyberon;
using Dormetro.LocalASR.Core.Nemotron;
using Dormetro.LocalASR.Core.Whisper;
using Dormetro.LocalModels;

namespace Dormetro.LocalASR.Core;

/// <summary>
/// 各 engine factory 的模型需求單一真實來源（SRP）：
/// 新增/變更 engine 或模型只改這裡。模型清單變動只改檔尾 List，ID 定義在檔首。
/// - WhisperEngineFactory / NemotronEngineFactory / CyberonEngineFactory：三角色 Spec
///   （MainCandidates / Required / Optional）。
///
/// 未越上架閘門的 ID（不在下方 Released 集合）不列入任何角色。
/// </summary>
public static class SupportedModels
{
    /// <summary>
    /// Fixed model IDs that the role lists below refer to; an ID takes effect only if it is also in
    /// Released.
    /// </summary>
    static readonly Guid WhisperTiny = Guid.Parse("d53f338c-97e9-4c35-b848-302b0ef62189");
    static readonly Guid WhisperBase = Guid.Parse("47b69dc7-9def-41c4-bf08-dd4135b1ae18");
    static readonly Guid WhisperSmall = Guid.Parse("322e444e-7616-4c50-bf00-d09c312fbb55");
    static readonly Guid WhisperMedium = Guid.Parse("2b3b51e4-151e-42f4-baa4-359fe3fd9409");
    static readonly Guid WhisperLarge = Guid.Parse("2b0db4ea-a23a-4b71-acb2-a19f27fcc3f4");
    static readonly Guid WhisperTurbo = Guid.Parse("8bfdb300-b863-4249-935a-627f33fb6ced");
    static readonly Guid WhisperTaigi = Guid.Parse("9f80a240-c450-4bae-9296-58f8ed0e7c17");
    static readonly Guid Vad = Guid.Parse("6d47a018-705b-4c23-8c22-56f6d68b48e0");
    static readonly Guid NemotronAsr = Guid.Parse("74ae74a2-552e-475a-bcad-afea10e53308");
    static readonly Guid NGramZh = Guid.Parse("8f07b36f-7459-4439-bb5a-301a951d65a4");
    static readonly Guid CyberonAsrZh = Guid.Parse("2a42ebee-c352-4534-ab03-b37ef4bb619b");
    static readonly Guid CyberonAsrEn = Guid.Parse("55ce0c0e-9d5b-46a8-8059-a29adebd1dc7");
    static readonly Guid CyberonAsrJp = Guid.Parse("f8ce8960-d894-4859-9da6-a5f2a36c72c9");

    /// <summary>通過上架閘門的模型子集。</summary>
    internal static readonly HashSet<Guid> Released = new() { WhisperTiny, WhisperTurbo, Vad };

    const bool IncludeInDevelopment = false;

    /// <summary>不作即時字幕預覽的 Whisper 模型。</summary>
    public static readonly IReadOnlyList<Guid> WhisperNoPreviewCandidates = [WhisperTaigi];

    /// <summary>
    /// 依 Released 閘門過濾後回傳。
    /// </summary>
    static IReadOnlyList<Guid> Gate(IReadOnlyList<Guid> guids) => guids.Where(Released.Contains).ToList();

    /// <summary>
    /// Static field initializers run in textual order, so Released must stay declared above this
    /// field, or Gate would read an uninitialized set. With the current Released set, Whisper keeps
    /// Tiny and Turbo as main candidates, Vad as required and Tiny as optional. Both Nemotron and
    /// Cyberon end up with three empty lists.
    /// </summary>
    static readonly Dictionary<Type, ModelRequirement> Requirements = new()
    {
        [typeof(WhisperEngineFactory)] = new()
        {
            MainCandidates = Gate([WhisperTiny, WhisperBase, WhisperSmall, WhisperMedium, WhisperLarge, WhisperTurbo, WhisperTaigi]),
            Required = Gate([Vad]),
            Optional = Gate([WhisperTiny])   // 即時字幕預覽模型
        },
        [typeof(NemotronEngineFactory)] = new()
        {
            MainCandidates = Gate([NemotronAsr]),
            Required = Gate([]),
            Optional = Gate([NGramZh])       // 熱詞 LM
        },
        [typeof(CyberonEngineFactory)] = new()
        {
            MainCandidates = Gate([CyberonAsrZh, CyberonAsrEn, CyberonAsrJp]),
            Required = Gate([]),
            Optional = Gate([])
        }
    };

    /// <summary>所有登錄模型（各角色聯集，去重）。</summary>
    public static readonly IReadOnlyList<Guid> All =
        Requirements.Values.SelectMany(r => r.MainCandidates.Concat(r.Required).Concat(r.Optional)).Distinct().ToList();

    /// <summary>取得 engine 型別的模型需求規格。</summary>
    public static ModelRequirement For(Type engineType) =>
        Requirements.TryGetValue(engineType, out var r) ? r : throw new NotSupportedException($"型別 {engineType.Name} 未登錄模型需求。");

    /// <summary>掃描本機：以登錄的 Model ID 清單回報已下載模型（格式走 TryReadInfo）。</summary>
    public static IEnumerable<ModelInfo> EnumerateLocalInfos(ModelStore store)
    {
        // All must also stay below Requirements; for the current data it holds Tiny, Turbo and
        // Vad, since Distinct drops Tiny's second occurrence.
        foreach (var id in All)
        {
            // This is an iterator, so the store is read only as the caller enumerates, once per
            // ID.
            var info = store.TryReadInfo(id);
            // Null results are skipped, so only IDs the store returns info for are yielded.
            if (info != null) yield return info;
        }
    }
}
