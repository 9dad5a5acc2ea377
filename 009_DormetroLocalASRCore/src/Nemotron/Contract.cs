/*
 * Declares the contract kinds; Standard is the single member.
 */
namespace Dormetro.LocalASR.Core.Nemotron
{
    internal enum Contract
    {
        Standard,
    }
}
