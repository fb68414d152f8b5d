/*
 * Checks two parts of the quiz model: Answer validation, which reports an empty Premise through
 * HasErrors and GetErrors and clears it once a value is set, and Question's round trip through
 * Newtonsoft with camel-cased names. The same settings read the request and write the response, so
 * a question keeps its fields, answers and annotation both ways.
 */
using System.Linq;
using LorveVio.SharedComponent.Quiz.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Xunit;

namespace Apps.Tests.P012
{
    public class QuizAnswerTests
    {
        /// <summary>
        /// The resolver turns PascalCase names into camel case, e.g. MaximumAttempts into
        /// maximumAttempts; a leading run of capitals is lowered whole, so UUID becomes uuid.
        /// </summary>
        private static readonly JsonSerializerSettings CamelCase =
            new JsonSerializerSettings { ContractResolver = new CamelCasePropertyNamesContractResolver() };

        [Fact]
        public void AnswerPremiseIsRequiredAndCreditDefaultsToNone()
        {
            var answer = new Answer();
            answer.Premise = "Paris";
            Assert.False(answer.HasErrors);
            // An answer with no credit set has 0.0.
            Assert.Equal(0.0, answer.Credit);

            // Validation reruns on every set, so the error shows at once and is cleared by the
            // next valid value.
            answer.Premise = "";
            Assert.True(answer.HasErrors);
            Assert.Equal("Premise cannot be an empty string.",
                answer.GetErrors("Premise").Cast<System.ComponentModel.DataAnnotations.ValidationResult>().Single().ErrorMessage);

            answer.Premise = "Lyon";
            Assert.False(answer.HasErrors);
        }

        [Fact]
        public void QuestionTravelsAsCamelCasedJson()
        {
            // The engine's AddEditQuestion request is read and the response written with the
            // same camel-case settings.
            string request = "{\"uuid\":\"q1\",\"text\":\"Capital?\",\"questionType\":1,\"maximumAttempts\":2," +
                             "\"answers\":[{\"uuid\":\"a1\",\"premise\":\"Paris\",\"credit\":1.0}]," +
                             "\"attachedAnnotation\":{\"uuid\":\"n1\",\"name\":\"Tower\"}}";
            // questionType 1 reads back as ShortAnswer.
            Question question = JsonConvert.DeserializeObject<Question>(request, CamelCase);

            Assert.Equal(Question.EQuestionType.ShortAnswer, question.QuestionType);
            Assert.Equal("Paris", question.Answers.Single().Premise);
            Assert.Equal("n1", question.AttachedAnnotation.UUID);

            // The added answer keeps its lower-case premise as a separate entry and has no credit,
            // so it is written as 0.0.
            question.Answers.Add(new Answer { Premise = "paris" });
            JObject response = JObject.Parse(JsonConvert.SerializeObject(question, Formatting.Indented, CamelCase));

            Assert.Equal("q1", (string)response["uuid"]);
            Assert.Equal("Capital?", (string)response["text"]);
            Assert.Equal(2, (int)response["maximumAttempts"]);
            Assert.Equal(new[] { "Paris", "paris" }, response["answers"].Select(a => (string)a["premise"]).ToArray());
            Assert.Equal(0.0, (double)response["answers"][1]["credit"]);
            Assert.Equal("Tower", (string)response["attachedAnnotation"]["name"]);
        }
    }
}
