using System;
using System.Collections.Generic;

namespace Dormetro.LocalASR.Core
{
    /// <summary>
    /// The models an engine factory needs: the main model candidates (one of them), the models that
    /// are required, and the ones that are optional.
    /// </summary>
    public sealed record ModelRequirement
    {
        public IReadOnlyList<Guid> MainCandidates { get; init; } = [];

        public IReadOnlyList<Guid> Required { get; init; } = [];

        public IReadOnlyList<Guid> Optional { get; init; } = [];
    }
}
