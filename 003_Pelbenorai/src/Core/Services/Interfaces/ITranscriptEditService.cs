/*
 * Declares transcript editing: splitting one transcript at a sentence index into a pair, merging
 * two into one, resolving its audio file path, and an IsProcessing flag.
 */
namespace Pelbenor.ai.Core.Services.Interfaces;

public interface ITranscriptEditService
{
    bool IsProcessing { get; }

    string ResolveAudioFilePath(Pelbenor.ai.Core.Models.Transcript transcript);

    Task<(Pelbenor.ai.Core.Models.Transcript First, Pelbenor.ai.Core.Models.Transcript Second)>
        SplitAsync(Pelbenor.ai.Core.Models.Transcript transcript, int sentenceIndex);

    Task<Pelbenor.ai.Core.Models.Transcript> MergeAsync(
        Pelbenor.ai.Core.Models.Transcript first,
        Pelbenor.ai.Core.Models.Transcript second);
}
