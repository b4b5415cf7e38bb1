/*
 * Unit tests for the login, registration, credential-check and token-generation parts of
 * authentication. Each test builds its object graph by hand from mocks rather than from a
 * container. Handler tests stub IValidateCustomerCommand, or the UserManager exposed by the
 * repository, to force either the success branch or the failure branch. They then check the type
 * of the returned DTO or the message of the BadHttpRequestException. Command tests stub
 * ICustomerRepository.GetByEmail and CheckPasswordAsync to drive ValidateCustomerCommand and
 * GenerateTokenCommand directly. Tests that map use a real AutoMapper mapper built from
 * MapperProfile, so they also exercise that profile's mappings.
 */
using AutoMapper;
using Diligent.WebAPI.Data;
using Diligent.WebAPI.Data.Entities;
using Diligent.WebAPI.Host.DTOs.Customer;
using Diligent.WebAPI.Host.DTOs.Token;
using Diligent.WebAPI.Host.Mediator.Authentication.Commands;
using Diligent.WebAPI.Host.Mediator.Authentication.Handlers;
using Diligent.WebAPI.Host.Mediator.Authentication.Queries;
using Diligent.WebAPI.Host.Repositories;
using Diligent.WebAPI.Host.Services;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Moq;
using NUnit.Framework;
using System;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;

namespace Tests
{
    /// <summary>
    /// There are no shared fields, because every test rebuilds its own mapper and mocks, so the
    /// tests do not depend on the order in which they run.
    /// </summary>
    [TestFixture]
    public class AuthenticationTests
    {
        /// <summary>
        /// Left empty; all arrangement happens inside each test.
        /// </summary>
        [SetUp]
        public void Setup()
        {
        }

        [Test]
        public void LoginUser_UserIsNotAuthenticated_ThrowBadHttpRequestException()
        {
            #region Dependency Injection

            // A real mapper from the project's MapperProfile, so the handler maps with the actual
            // profile rather than a stubbed IMapper.
            var config = new MapperConfiguration(cfg =>
            {
                cfg.AddProfile<MapperProfile>();
            });
            var mapper = new AutoMapper.Mapper(config);

            // Stubbing Execute to resolve false for any principal and any DTO forces the handler's
            // invalid-credentials branch, whatever the query carries.
            var validateCustomerCommand = new Mock<IValidateCustomerCommand>();
            validateCustomerCommand.Setup(x =>
                x.Execute(It.IsAny<ClaimsPrincipal>(),
                It.IsAny<LoginDTO>()))
                .Returns(Task.FromResult(false));

            // An empty DTO and an empty principal are enough because the stub above ignores their
            // contents.
            var query = new LoginUserQuery();
            query.LoginDTO = new LoginDTO();
            query.ClaimsPrincipal = new ClaimsPrincipal();
            var handler = new LoginUserHandler(mapper, validateCustomerCommand.Object);
            #endregion

            // ThrowsAsync awaits the handler and passes only if the exception is exactly
            // BadHttpRequestException, since TypeOf rejects subclasses, and its message matches
            // character for character.
            Assert.ThrowsAsync(Is.TypeOf<BadHttpRequestException>().And.Message.EqualTo("Invalid credentials!"), async () => await handler.Handle(query, CancellationToken.None));
        }

        [Test]
        public async Task LoginUser_UserIsAuthenticated_ReturnUserObject()
        {
            #region Dependency Injection

            var config = new MapperConfiguration(cfg =>
            {
                cfg.AddProfile<MapperProfile>();
            });
            var mapper = new AutoMapper.Mapper(config);

            var validateCustomerCommand = new Mock<IValidateCustomerCommand>();
            // Same arrangement as the previous test except that the stub now resolves true, which
            // steers the handler to its success path.
            validateCustomerCommand.Setup(x =>
                x.Execute(It.IsAny<ClaimsPrincipal>(),
                It.IsAny<LoginDTO>()))
                .Returns(Task.FromResult(true));

            var loginUserQuery = new LoginUserQuery();
            loginUserQuery.LoginDTO = new LoginDTO();
            loginUserQuery.ClaimsPrincipal = new ClaimsPrincipal();
            var loginUserHandler = new LoginUserHandler(mapper, validateCustomerCommand.Object);
            #endregion

            var result = await loginUserHandler.Handle(loginUserQuery, CancellationToken.None);

            // Only the result's runtime type is checked, not any mapped values, which is why an
            // empty LoginDTO suffices.
            Assert.IsInstanceOf<CustomerReadDTO>(result);
        }

        [Test]
        public void RegisterUser_ErrorWhenCreatingUser_ThrowBadHttpRequestException()
        {
            #region Dependency Injection

            var config = new MapperConfiguration(cfg =>
            {
                cfg.AddProfile<MapperProfile>();
            });
            var mapper = new AutoMapper.Mapper(config);

            var mockCustomerRepository = new Mock<ICustomerRepository>();
            // UserManager has no parameterless constructor, so Moq is given a store mock plus
            // nulls for the other eight constructor parameters; only the virtual members set up
            // below are replaced.
            var mockUserManager = new Mock<UserManager<ApplicationUser>>(Mock.Of<IUserStore<ApplicationUser>>(),
    null, null, null, null, null, null, null, null);
            // The mocked UserManager is exposed through the repository's CustomerUserManager
            // property, which is the route the handler is given to reach it.
            mockCustomerRepository.Setup(x => x.CustomerUserManager).Returns(mockUserManager.Object);
            // IdentityResult.Failed() with no errors still has Succeeded set to false, and that
            // failed result is what the test expects to produce "Error registering user!".
            mockUserManager.Setup(p => p.CreateAsync(It.IsAny<ApplicationUser>(), It.IsAny<string>())).ReturnsAsync(IdentityResult.Failed());


            var registerUserCommand = new RegisterUserCommand();
            registerUserCommand.RegisterDTO = new RegisterDTO();
            // A bare mock, so any notification call the handler makes just returns Moq's default.
            var notificationService = new Mock<INotificationService>();
            var handler = new RegisterUserHandler(mockCustomerRepository.Object, notificationService.Object, mapper);
            #endregion

            Assert.ThrowsAsync(Is.TypeOf<BadHttpRequestException>().And.Message.EqualTo("Error registering user!"), async () => await handler.Handle(registerUserCommand, CancellationToken.None));
        }

        [Test]
        public async Task RegisterUser_ThereIsNoError_ReturnObject()
        {
            #region Dependency Injection

            var config = new MapperConfiguration(cfg =>
            {
                cfg.AddProfile<MapperProfile>();
            });
            var mapper = new AutoMapper.Mapper(config);

            var mockCustomerRepository = new Mock<ICustomerRepository>();
            var mockUserManager = new Mock<UserManager<ApplicationUser>>(Mock.Of<IUserStore<ApplicationUser>>(),
    null, null, null, null, null, null, null, null);
            mockCustomerRepository.Setup(x => x.CustomerUserManager).Returns(mockUserManager.Object);
            mockUserManager.Setup(p => p.CreateAsync(It.IsAny<ApplicationUser>(), It.IsAny<string>())).ReturnsAsync(IdentityResult.Success);
            // Role assignment is stubbed as well so that awaiting it yields a successful result
            // instead of Moq's default, letting the handler complete the whole registration path.
            mockUserManager.Setup(p => p.AddToRoleAsync(It.IsAny<ApplicationUser>(), It.IsAny<string>())).ReturnsAsync(IdentityResult.Success);

            var registerUserCommand = new RegisterUserCommand();
            registerUserCommand.RegisterDTO = new RegisterDTO();
            var notificationService = new Mock<INotificationService>();
            var handler = new RegisterUserHandler(mockCustomerRepository.Object, notificationService.Object, mapper);
            #endregion

            var result = await handler.Handle(registerUserCommand, CancellationToken.None);

            // Registration is expected to return a CustomerReadRegisterDTO, not the
            // CustomerReadDTO that login returns.
            Assert.IsInstanceOf<CustomerReadRegisterDTO>(result);
        }

        [Test]
        public async Task ValidateCustomer_CustomerIsNull_CustomerIsNotValid()
        {
            #region Dependency Injection

            var mockCustomerRepository = new Mock<ICustomerRepository>();
            // The cast gives ReturnsAsync a typed null, so the repository reports no customer for
            // any email.
            mockCustomerRepository.Setup(x => x.GetByEmail(It.IsAny<string>())).ReturnsAsync((ApplicationUser)null);

            var validateCustomerCommand = new ValidateCustomerCommand(mockCustomerRepository.Object);
            #endregion

            // It.IsAny evaluated outside a setup expression simply yields default, so Execute
            // receives a null ClaimsPrincipal here and in the tests below.
            var result = await validateCustomerCommand.Execute(It.IsAny<ClaimsPrincipal>(), new LoginDTO());

            Assert.That(result, Is.False);
        }

        [Test]
        public async Task ValidateCustomer_CustomerIsNotNullAndUserCredentialsAreNotValid_CustomerIsNotValid()
        {
            #region Dependency Injection

            var mockCustomerRepository = new Mock<ICustomerRepository>();
            var mockUserManager = new Mock<UserManager<ApplicationUser>>(Mock.Of<IUserStore<ApplicationUser>>(),
                    null, null, null, null, null, null, null, null);
            // Returning a customer moves this test past the null-customer case above, so the
            // result now depends only on the stubbed CheckPasswordAsync.
            mockCustomerRepository.Setup(x => x.GetByEmail(It.IsAny<string>())).ReturnsAsync(new ApplicationUser());
            mockCustomerRepository.Setup(x => x.CustomerUserManager).Returns(mockUserManager.Object);
            mockUserManager.Setup(x => x.CheckPasswordAsync(It.IsAny<ApplicationUser>(), It.IsAny<String>())).ReturnsAsync(false);

            var validateCustomerCommand = new ValidateCustomerCommand(mockCustomerRepository.Object);
            #endregion

            var result = await validateCustomerCommand.Execute(It.IsAny<ClaimsPrincipal>(), new LoginDTO());

            Assert.That(result, Is.False);
        }

        [Test]
        public async Task ValidateCustomer_CustomerIsNotNullAndUserCredentialsAreValid_CustomerIsValid()
        {
            #region Dependency Injection

            var mockCustomerRepository = new Mock<ICustomerRepository>();
            var mockUserManager = new Mock<UserManager<ApplicationUser>>(Mock.Of<IUserStore<ApplicationUser>>(),
                    null, null, null, null, null, null, null, null);
            mockCustomerRepository.Setup(x => x.GetByEmail(It.IsAny<string>())).ReturnsAsync(new ApplicationUser());
            mockCustomerRepository.Setup(x => x.CustomerUserManager).Returns(mockUserManager.Object);
            // Identical to the previous arrangement except that the password check resolves true;
            // together the two tests isolate the password check as the deciding input.
            mockUserManager.Setup(x => x.CheckPasswordAsync(It.IsAny<ApplicationUser>(), It.IsAny<String>())).ReturnsAsync(true);

            var validateCustomerCommand = new ValidateCustomerCommand(mockCustomerRepository.Object);
            #endregion

            var result = await validateCustomerCommand.Execute(It.IsAny<ClaimsPrincipal>(), new LoginDTO());

            Assert.That(result, Is.True);
        }



        [Test]
        public async Task GenerateToken_UserIsNotValid_ReturnNull()
        {
            #region Dependency Injection

            var config = new MapperConfiguration(cfg =>
            {
                cfg.AddProfile<MapperProfile>();
            });
            var mapper = new AutoMapper.Mapper(config);

            var mockCustomerRepository = new Mock<ICustomerRepository>();
            // No user is found for any email, and IConfigurationService gets no setups, so the
            // test expects a BearerDTO whose AccessToken is null rather than an exception.
            mockCustomerRepository.Setup(x => x.GetByEmail(It.IsAny<string>())).ReturnsAsync((ApplicationUser)null);

            var mockConfigurationService = new Mock<IConfigurationService>();

            var generateTokenCommand = new GenerateTokenCommand(mockCustomerRepository.Object, mockConfigurationService.Object, mapper);
            #endregion

            var result = await generateTokenCommand.Execute(It.IsAny<ClaimsPrincipal>(), new LoginDTO());

            Assert.IsInstanceOf<BearerDTO>(result);
            Assert.That(result.AccessToken, Is.Null);
        }

        [Test]
        public async Task GenerateToken_UserIsValid_ReturnToken()
        {
            #region Dependency Injection

            var config = new MapperConfiguration(cfg =>
            {
                cfg.AddProfile<MapperProfile>();
            });
            var mapper = new AutoMapper.Mapper(config);

            var mockCustomerRepository = new Mock<ICustomerRepository>();
            mockCustomerRepository.Setup(x => x.GetByEmail(It.IsAny<string>())).ReturnsAsync(new ApplicationUser());

            var mockConfigurationService = new Mock<IConfigurationService>();
            // AuthSection returns a configuration built with no sources, so any key read from it
            // comes back null; the test still expects a non-null token.
            mockConfigurationService.Setup(x => x.AuthSection).Returns(new Microsoft.Extensions.Configuration.ConfigurationBuilder().Build());

            var generateTokenCommand = new GenerateTokenCommand(mockCustomerRepository.Object, mockConfigurationService.Object, mapper);
            #endregion

            var result = await generateTokenCommand.Execute(It.IsAny<ClaimsPrincipal>(), new LoginDTO());

            Assert.IsInstanceOf<BearerDTO>(result);
            Assert.That(result.AccessToken, Is.Not.Null);
        }
    }
}
