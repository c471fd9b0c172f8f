/*
 * Checks that the ValidField helpers reject only empty strings and empty collections:
 * whitespace-only values pass, and ValidFields fails when the message body is empty.
 */
using SendGridManager.Commons;
using System.Collections.Generic;
using Xunit;

namespace SendGridManager.Tests
{
    public class ValidFieldTests
    {
        [Fact]
        public void OnlyEmptyFieldsFail()
        {
            Assert.True(" ".ValidString());
            Assert.False("".ValidString());
            Assert.False(new string[0].ValidStringArray());
            Assert.False(new List<string>().ValidList());
            Assert.True(ValidField.ValidFields(" ", new[] { "a@example.com" }, " ", " "));
            Assert.False(ValidField.ValidFields("Me", new List<string> { "a@example.com" }, "Subject", ""));
        }
    }
}
