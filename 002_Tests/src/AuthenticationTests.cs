/*
 * Exercises the login and registration handlers and the authentication service with NUnit and Moq.
 * The handler tests drive LoginUserHandler and RegisterUserHandler through a mocked
 * IAuthenticationService, ICustomerService and UserManager. The ValidateCustomer and GenerateToken
 * tests run a real AuthenticationService built over the same mocked UserManager and an in-memory
 * configuration. SetUp rebuilds every mock and the service before each test, so neither setups nor
 * any state the service keeps carry over. The customer entity and DTO are built once in the
 * constructor and only read. The GenerateToken tests rely on calling ValidateCustomer first on the
 * same service instance.
 */
using AutoMapper;
using Diligent.WebAPI.Business.Interfaces;
using Diligent.WebAPI.Business.Services;
using Diligent.WebAPI.Data.Entities;
using Diligent.WebAPI.Host.DTOs.Customer;
using Diligent.WebAPI.Host.Mapper;
using Diligent.WebAPI.Host.Mediator.Authentication.Commands;
using Diligent.WebAPI.Host.Mediator.Authentication.Handlers;
using Diligent.WebAPI.Host.Mediator.Authentication.Queries;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.Configuration;
using Moq;
using NUnit.Framework;

namespace Tests
{
    [TestFixture]
    public class AuthenticationTests
    {
        /// <summary>
        /// Handed to the handlers so their branches can be forced; the real service in
        /// _authenticationService is what the ValidateCustomer and GenerateToken tests assert on.
        /// </summary>
        private Mock<IAuthenticationService> _authenticationServiceMock;
        private IAuthenticationService _authenticationService;
        private IMapper _mapper;
        private IConfiguration _configuration;
        private Mock<ICustomerService> _customerServiceMock;
        /// <summary>
        /// UserManager is a class, so Moq can only replace its virtual members; the handlers and
        /// the real AuthenticationService both receive this one object, so setups on it steer both.
        /// </summary>
        private Mock<UserManager<Customer>> _userManagerMock;

        /// <summary>
        /// Shared by all tests in the fixture and never changed by them; its Id is what the login
        /// test compares against.
        /// </summary>
        private readonly Customer _customer;
        private readonly CustomerCreateDTO _customerCreateDTO;

        public AuthenticationTests()
        {
            // Id is a fresh Guid for each fixture instance, so tests compare against _customer.Id
            // rather than a literal value.
            _customer = new Customer
            {
                Id = Guid.NewGuid(),
                Email = "user@mail.example",
                FirstName = "User",
                LastName = "User",
                Notifications = new List<Notification>(),
                Roles = new List<Guid> { Guid.NewGuid() },
                UserName = "user12"
            };

            _customerCreateDTO = new CustomerCreateDTO
            {
                Email = "user@mail.example",
                FirstName = "User",
                LastName = "User",
                Username = "user12",
            };
        }


        [SetUp]
        public void Setup()
        {
            // Keys use the configuration path form "JwtSettings:..." so they appear under a
            // JwtSettings section in the configuration handed to AuthenticationService.
            var myConfiguration = new Dictionary<string, string>
            {
                { "JwtSettings:jwtSecret", "placeholder-jwt-secret-key-for-tests-only" },
                { "JwtSettings:validIssuer", "http://localhost:5116" },
                { "JwtSettings:validAudience", "http://localhost:3000" }
            };
            _configuration = new ConfigurationBuilder().AddInMemoryCollection(myConfiguration).Build();

            _authenticationServiceMock = new Mock<IAuthenticationService>();
            _customerServiceMock = new Mock<ICustomerService>();
            // The UserManager constructor takes the store plus eight further dependencies; the
            // tests work through Moq setups rather than the real manager logic, so those are left
            // null.
            _userManagerMock = new Mock<UserManager<Customer>>(
                Mock.Of<IUserStore<Customer>>(), null, null, null, null, null, null, null, null);

            // Real service under test, recreated here so each ValidateCustomer and GenerateToken
            // test starts from a fresh instance.
            _authenticationService = new AuthenticationService(_userManagerMock.Object, _configuration);

            // Uses the application's CustomerMappingProfile so handler results are mapped as in
            // production, e.g. the Customer Guid Id becoming the string Id checked in the login
            // test.
            var mapperConfiguration = new MapperConfiguration(cfg => cfg.AddProfile(new CustomerMappingProfile()));

            _mapper = new Mapper(mapperConfiguration);
        }

        #region LoginUserHandler

        [Test]
        public void LoginUser_UserIsNotAuthenticated_ThrowBadHttpRequestException()
        {
            // Forces the credential check to fail; the assertion expects the handler to turn that
            // into BadHttpRequestException.
            _authenticationServiceMock.Setup(a => a.ValidateCustomer(It.IsAny<string>(), It.IsAny<string>()))
                .Returns(Task.FromResult(false));

            var query = new LoginUserQuery(new CustomerLoginDTO
            {
                Username = "user1",
                Password = "somePassword"
            });

            var handler = new LoginUserHandler(_userManagerMock.Object, _authenticationServiceMock.Object, _mapper, _customerServiceMock.Object);

            // NUnit awaits the async delegate, and TypeOf requires that exact exception type, not
            // a subclass.
            Assert.That(async () => await handler.Handle(query, new CancellationToken()), Throws.Exception.TypeOf<BadHttpRequestException>());
        }

        [Test]
        public async Task LoginUser_UserIsAuthenticated_ReturnUserObject()
        {
            var userRoles = new List<string> { "Customer" };

            _authenticationServiceMock.Setup(a => a.ValidateCustomer(It.IsAny<string>(), It.IsAny<string>()))
                .Returns(Task.FromResult(true));

            _authenticationServiceMock.Setup(a => a.GenerateToken())
                .Returns(Task.FromResult("someToken"));

            // Returning _customer for any name lets the Id assertion below trace the handler's
            // result back to this object.
            _customerServiceMock.Setup(c => c.GetCustomer(It.IsAny<string>()))
                .Returns(Task.FromResult(_customer));

            // The cast is needed because GetRolesAsync returns Task<IList<string>>, while
            // Task.FromResult on a List would produce Task<List<string>>.
            _userManagerMock.Setup(u => u.GetRolesAsync(It.IsAny<Customer>())).Returns(Task.FromResult((IList<string>)userRoles));

            var query = new LoginUserQuery(new CustomerLoginDTO
            {
                Username = "user1",
                Password = "somePassword"
            });

            var handler = new LoginUserHandler(_userManagerMock.Object, _authenticationServiceMock.Object, _mapper, _customerServiceMock.Object);

            var result = await handler.Handle(query, new CancellationToken());

            // The mapped Id is a string, so the Guid is compared in its default ToString form.
            Assert.That(result.Id, Is.EqualTo(_customer.Id.ToString()));
        }

        #endregion

        #region RegisterUserHandler

        [Test]
        public void RegisterUser_ErrorWhenCreatingUser_ThrowBadHttpRequestException()
        {
            // Failed() with no errors still has Succeeded false, which the handler is expected to
            // answer with BadHttpRequestException.
            _userManagerMock.Setup(u => u.CreateAsync(It.IsAny<Customer>(), It.IsAny<string>()))
                .ReturnsAsync(() => IdentityResult.Failed());

            var command = new RegisterUserCommand(_customerCreateDTO);

            var handler = new RegisterUserHandler(_userManagerMock.Object, _authenticationServiceMock.Object, _mapper);

            Assert.That(async () => await handler.Handle(command, new CancellationToken()), Throws.Exception.TypeOf<BadHttpRequestException>());
        }

        [Test]
        public async Task RegisterUser_ThereIsNoError_ReturnObject()
        {
            // Every step the registration handler may call (create, role assignment, validation,
            // token, roles) is set to succeed, so only a non-null result is asserted.
            _userManagerMock.Setup(u => u.CreateAsync(It.IsAny<Customer>(), It.IsAny<string>()))
                .ReturnsAsync(() => IdentityResult.Success);

            _userManagerMock.Setup(u => u.AddToRoleAsync(It.IsAny<Customer>(), It.IsAny<string>()))
                .ReturnsAsync(() => IdentityResult.Success);

            _authenticationServiceMock.Setup(u => u.ValidateCustomer(It.IsAny<string>(), It.IsAny<string>()))
                .Returns(Task.FromResult(true));

            _authenticationServiceMock.Setup(u => u.GenerateToken())
                .Returns(Task.FromResult("dasdada"));


            _userManagerMock.Setup(u => u.GetRolesAsync(It.IsAny<Customer>()))
                .Returns(Task.FromResult((IList<string>)new List<string>() { "role" }));

            var command = new RegisterUserCommand(_customerCreateDTO);

            var handler = new RegisterUserHandler(_userManagerMock.Object, _authenticationServiceMock.Object, _mapper);

            var result = await handler.Handle(command, new CancellationToken());

            Assert.That(result, Is.Not.Null);
        }

        [Test]
        public async Task ValidateCustomer_CustomerIsNull_CustomerIsNotValid()
        {
            // A null lookup result means no such user; the real service is expected to report the
            // customer as not valid.
            _userManagerMock.Setup(u => u.FindByNameAsync(It.IsAny<string>())).Returns(Task.FromResult((Customer)null));

            await _authenticationServiceMock.Object.ValidateCustomer("dasdas", "dasdasd");

            // It.IsAny used outside a setup just returns null here, which is harmless because
            // FindByNameAsync is set up for any name.
            var result = await _authenticationService.ValidateCustomer(It.IsAny<string>(), It.IsAny<string>());

            Assert.That(result, Is.False);
        }

        [Test]
        public async Task ValidateCustomer_CustomerIsNotNullAndUserCredentialsAreNotValid_CustomerIsNotValid()
        {
            _userManagerMock.Setup(u => u.FindByNameAsync(It.IsAny<string>())).Returns(Task.FromResult(_customer));

            // The user exists but the password check fails, so validation should still report
            // false.
            _userManagerMock.Setup(u => u.CheckPasswordAsync(It.IsAny<Customer>(), It.IsAny<string>()))
                .Returns(Task.FromResult(false));

            await _authenticationServiceMock.Object.ValidateCustomer("dasdas", "dasdasd");

            var result = await _authenticationService.ValidateCustomer(It.IsAny<string>(), It.IsAny<string>());

            Assert.That(result, Is.False);
        }

        [Test]
        public async Task ValidateCustomer_CustomerIsNotNullAndUserCredentialsAreValid_CustomerIsValid()
        {
            // Both the lookup and the password check succeed, the one validation case expected to
            // return true.
            _userManagerMock.Setup(u => u.FindByNameAsync(It.IsAny<string>())).Returns(Task.FromResult(_customer));

            _userManagerMock.Setup(u => u.CheckPasswordAsync(It.IsAny<Customer>(), It.IsAny<string>()))
                .Returns(Task.FromResult(true));

            var result = await _authenticationService.ValidateCustomer("dasdasd", "dasdasd");

            Assert.That(result, Is.True);
        }

        #endregion

        #region GenerateToken

        /// <summary>
        /// No ValidateCustomer call happens on this fresh service, so it holds no validated user
        /// and GenerateToken is expected to return null even though roles are available.
        /// </summary>
        [Test]
        public async Task GenerateToken_UserIsNotValid_ReturnNull()
        {
            _userManagerMock.Setup(u => u.GetRolesAsync(It.IsAny<Customer>()))
                .ReturnsAsync(new List<string> { "roles" });

            var result = await _authenticationService.GenerateToken();

            Assert.That(result, Is.Null);

        }

        [Test]
        public async Task GenerateToken_UserIsValid_ReturnToken()
        {
            _userManagerMock.Setup(u => u.GetRolesAsync(It.IsAny<Customer>()))
                .ReturnsAsync(new List<string> { "roles" });

            _userManagerMock.Setup(u => u.FindByNameAsync(It.IsAny<string>())).Returns(Task.FromResult(_customer));

            _userManagerMock.Setup(u => u.CheckPasswordAsync(It.IsAny<Customer>(), It.IsAny<string>()))
                .Returns(Task.FromResult(true));

            // Validation on the same instance must come first; the test relies on the service
            // keeping the validated customer for GenerateToken, which then uses it with the mocked
            // roles and the JwtSettings values.
            await _authenticationService.ValidateCustomer("dasdas", "dasd");

            var result = await _authenticationService.GenerateToken();

            Assert.That(result, Is.Not.Null);
        }
        #endregion

    }
}
