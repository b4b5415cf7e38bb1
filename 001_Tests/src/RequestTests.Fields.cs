using Diligent.WebAPI.Data;
using Microsoft.AspNetCore.Http;
using NUnit.Framework;

namespace Tests
{
    public partial class RequestTests
    {
        private DiligentContext _fakeContext;

        /// <summary>
        /// Each test gets a new, empty database, so the first request it creates has id "1".
        /// </summary>
        [SetUp]
        public void CreateContext()
        {
            _fakeContext = new DiligentContext(new DefaultHttpContext());
        }
    }
}
