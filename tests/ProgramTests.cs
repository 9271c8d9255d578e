/*
 * Checks that the program, given one or two file paths, keeps the input's bytes from the first
 * adjacent FF D8 pair onward, writing them to the second path or back over the input. Each test
 * builds its input as a temporary file and runs the program's entry point in-process.
 */
using System.IO;
using System.Reflection;
using Xunit;

namespace CleanJPEG.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// The array is wrapped so the entry point receives it as its single string[] parameter,
        /// and any exception it throws surfaces as TargetInvocationException.
        /// </summary>
        static void Run(params string[] args) =>
            Assembly.Load("CleanJPEG").EntryPoint!.Invoke(null, new object[] { args });

        static string Write(params byte[] bytes)
        {
            var file = Path.GetTempFileName();
            File.WriteAllBytes(file, bytes);
            return file;
        }

        [Fact]
        public void TwoArgumentsWriteFromMarkerToOutput()
        {
            // The lone FF at index 1 is followed by 12, so the kept bytes begin at index 3.
            var input = Write(0x00, 0xFF, 0x12, 0xFF, 0xD8, 0xFF, 0xE0);
            var output = Path.GetTempFileName();
            Run(input, output);
            Assert.Equal(new byte[] { 0xFF, 0xD8, 0xFF, 0xE0 }, File.ReadAllBytes(output));
        }

        [Fact]
        public void OneArgumentCleansInputInPlace()
        {
            var input = Write(0x41, 0x42, 0xFF, 0xD8, 0x01);
            Run(input);
            Assert.Equal(new byte[] { 0xFF, 0xD8, 0x01 }, File.ReadAllBytes(input));
        }

        [Fact]
        public void FileWithoutMarkerIsWrittenWhole()
        {
            // FF and D8 both occur but are not adjacent, so nothing is dropped.
            var input = Write(0x01, 0xFF, 0x02, 0xD8);
            var output = Path.GetTempFileName();
            Run(input, output);
            Assert.Equal(new byte[] { 0x01, 0xFF, 0x02, 0xD8 }, File.ReadAllBytes(output));
        }

        [Fact]
        public void MissingInputLeavesOutputUntouched()
        {
            var output = Write(0x07);
            // The appended suffix names a file that does not exist.
            Assert.Throws<TargetInvocationException>(() => Run(output + ".missing", output));
            Assert.Equal(new byte[] { 0x07 }, File.ReadAllBytes(output));
        }
    }
}
