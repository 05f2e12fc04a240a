/*
 * Parses assembly-style text into named methods, each holding commands classified by mnemonic.
 * Translate works in three passes. First it folds line breaks into '|' separators, then it
 * squeezes whitespace on each line, and last it walks the lines in order. A line containing ':'
 * opens a new method, and the lines after it become that method's commands until the next such
 * line. Command and Method only hold data. Translate prints each method name and its command types
 * before returning the methods as an array.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ImageToGdGeometrize
{
    public class AsmToCommands
    {
        /// <summary>
        /// Forwards to Program.print, which writes the arguments on one line, separated by commas.
        /// </summary>
        void print(params object[] obj) => Program.print(obj);

        /// <summary>
        /// Collapses every run of CR and LF into one '|' separator, so blank lines never
        /// create empty entries in the middle. A leading break adds no separator because the buffer
        /// is still empty.
        /// </summary>
        public Method[] Translate(string text)
        {
            string joinedText = string.Empty;

            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\r' || text[i] == '\n')
                {
                    if (joinedText.Length != 0 && joinedText[joinedText.Length - 1] != '|')
                    {
                        joinedText += "|";
                    }
                }
                else
                {
                    joinedText += text[i];
                }
            }

            // A trailing line break leaves a final '|', so Split yields one empty string at the
            // end, and that entry later becomes a command with empty text and type None. A '|'
            // already present in the input also splits a line at that point.
            string[] lines = joinedText.Split('|');

            List<string> linesCommands = new List<string>();

            foreach (string line in lines)
            {
                string normalisedLine = string.Empty;

                // Drops leading spaces and tabs and squeezes runs of them to one space, so the
                // mnemonic is always the text before the first space.
                for (int i = 0; i < line.Length; i++)
                {
                    if (line[i] == ' ' || line[i] == '\t')
                    {
                        if (normalisedLine.Length != 0 && normalisedLine[normalisedLine.Length - 1] != ' ')
                        {
                            normalisedLine += ' ';
                        }
                    }
                    else
                    {
                        normalisedLine += line[i];
                    }
                }
                // A line of only whitespace becomes an empty string, while trailing whitespace
                // survives as one space, so "ret " keeps its space in text.
                linesCommands.Add(normalisedLine);
            }

            List<Method> methods = new List<Method>();
            Method currentMethod = null;

            for (int lineNum = 0; lineNum < linesCommands.Count; lineNum++)
            {
                string line = linesCommands[lineNum];

                // Any line containing ':' starts a new method; its name is the line minus its last
                // character. Lines before the first such line go into a method with an empty name.
                if (line.Contains(':'))
                {
                    currentMethod = new Method();
                    // For "loop:" this yields "loop"; if text follows the colon, all of it except
                    // its final character stays in the name.
                    currentMethod.name = line.Substring(0, line.Length - 1);
                    currentMethod.commands = new List<Command>();
                    methods.Add(currentMethod);
                    continue;
                }

                // With the label check above, an empty-named method is created at most once, and
                // only for lines before any label.
                if (currentMethod == null)
                {
                    currentMethod = new Method();
                    currentMethod.name = string.Empty;
                    currentMethod.commands = new List<Command>();
                    methods.Add(currentMethod);
                }

                Command command = new Command();
                command.text = line;
                // Splitting on a single space is enough because runs were already squeezed; an
                // empty line gives an empty mnemonic, which falls to the default case.
                var mnemonic = line.Split(' ')[0];

                // Matching is case-sensitive, so "MOV" gets None. Signed and unsigned forms
                // (imul/mul, idiv/div) share one type, and operands are kept only inside text.
                switch (mnemonic)
                {
                    case "call":
                        command.Type = Command.CommandType.Call;
                        break;
                    case "mov":
                        command.Type = Command.CommandType.Mov;
                        break;
                    case "imul":
                        command.Type = Command.CommandType.Mul;
                        break;
                    case "mul":
                        command.Type = Command.CommandType.Mul;
                        break;
                    case "div":
                        command.Type = Command.CommandType.Div;
                        break;
                    case "idiv":
                        command.Type = Command.CommandType.Div;
                        break;
                    case "add":
                        command.Type = Command.CommandType.Add;
                        break;
                    case "sub":
                        command.Type = Command.CommandType.Sub;
                        break;
                    case "neg":
                        command.Type = Command.CommandType.Neg;
                        break;
                    case "ret":
                        command.Type = Command.CommandType.Ret;
                        break;
                    default:
                        command.Type = Command.CommandType.None;
                        break;
                }

                currentMethod.commands.Add(command);
            }

            // Debug dump: each method name, then each of its command types indented on its own
            // line.
            foreach (var method in methods)
            {
                print(method.name);
                foreach (var command in method.commands)
                {
                    print("       " + command.Type.ToString());
                }
            }
            return methods.ToArray();
        }
    }
    /// <summary>
    /// Pairs the normalised source line with its classified type; nothing else about the operands
    /// is stored.
    /// </summary>
    public class Command
    {
        public CommandType Type { get; set; }
        public string text { get; set; }

        /// <summary>
        /// None is the first member, so it is also the default value of Type before Translate sets
        /// it.
        /// </summary>
        public enum CommandType
        {
            None,
            Call,
            Add,
            Sub,
            Mul,
            Div,
            Mov,
            Ret,
            Neg
        }
    }
    /// <summary>
    /// Holds the commands between one label line and the next, in source order.
    /// </summary>
    public class Method
    {
        public string name { get; set; }
        public List<Command> commands { get; set; }
    }
}
