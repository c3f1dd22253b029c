/*
 * Checks that every listed resource name gets a non-empty text from
 * Contacts_Ressource.getStringValue.
 */
using Xunit;

namespace QuabeLix.Contacts.Tests
{
    public class ResourceTests
    {
        [Fact]
        public void EveryNameTheFilesAskForHasAText()
        {
            // Passing name as the assertion message makes a failure report which key lacks a text,
            // and an empty string fails just as null does.
            foreach (string name in new[] { "ContactManager.DeleteContact", "ContactManager.DeleteContact.Title",
                "GLOBAL.DeleteContact.QuestionHide", "GLOBAL.DeleteContact.QuestionHide.Title", "GLOBAL.Required", "GLOBAL.ValidEmail",
                "ContactBaseEdit.Save.Text", "ContactBaseEdit.DeleteEmail", "ContactBaseEdit.DeleteEmail.Title",
                "ContactBaseEdit.DeletePhone", "ContactBaseEdit.DeletePhone.Title" })
                Assert.False(string.IsNullOrEmpty(Contacts_Ressource.getStringValue(name)), name);
        }
    }
}
