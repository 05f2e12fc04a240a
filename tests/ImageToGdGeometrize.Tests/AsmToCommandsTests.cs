/*
 * Checks that AsmToCommands.Translate splits an assembly listing into methods at label lines and
 * turns each instruction into a typed Command with normalised text.
 */
using System.Linq;
using Xunit;

namespace ImageToGdGeometrize.Tests
{
    public class AsmToCommandsTests
    {
        [Fact]
        public void TranslatesListingIntoMethods()
        {
            // The listing mixes CRLF and LF line ends, tab and space indents, doubled spaces and a
            // blank line, yet "mov  eax, 1" comes out as "mov eax, 1" and "call\thelper" as "call
            // helper".
            var methods = new AsmToCommands().Translate("main:\r\n\tmov  eax, 1\r\n\r\n  imul eax, 2\n\tcall\thelper\r\nret\r\nhelper:\r\n\tnop\r\n\tidiv ecx");

            Assert.Equal(new[] { "main", "helper" }, methods.Select(m => m.name));
            // imul maps to Mul, and the blank line yields no command, so main holds exactly four.
            Assert.Equal(new[] { Command.CommandType.Mov, Command.CommandType.Mul, Command.CommandType.Call, Command.CommandType.Ret },
                methods[0].commands.Select(c => c.Type).ToArray());
            Assert.Equal("mov eax, 1", methods[0].commands[0].text);
            Assert.Equal("call helper", methods[0].commands[2].text);
            // nop has no type of its own and maps to None, while idiv maps to Div.
            Assert.Equal(new[] { Command.CommandType.None, Command.CommandType.Div }, methods[1].commands.Select(c => c.Type).ToArray());

            // Commands before the first label go into a method with an empty name.
            var unlabelled = new AsmToCommands().Translate("\tneg eax\r\nmain:\r\nret");
            Assert.Equal(new[] { "", "main" }, unlabelled.Select(m => m.name));
            Assert.Equal(Command.CommandType.Neg, unlabelled[0].commands.Single().Type);
        }
    }
}
