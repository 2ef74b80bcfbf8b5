/*
 * Random source contract: single ints, a remaining count, and buffer filling with a supplied
 * RandomNumberGenerator.
 */
using System.Security.Cryptography;

interface IRandomSource {
    int Generate();

    int Remaining();

    int Generate(byte[] output, int outputOffset, int count, byte[] input, int inputOffset, System.Security.Cryptography.RandomNumberGenerator rng);
}
