-- Accounts, stores, departments, roles and permissions.

CREATE TABLE users (
    id INT AUTO_INCREMENT PRIMARY KEY,
    username VARCHAR(100) NOT NULL UNIQUE,
    first_name VARCHAR(100),
    last_name VARCHAR(100),
    date_registered DATETIME,
    is_admin TINYINT(1) NOT NULL DEFAULT 0,
    is_active TINYINT(1) NOT NULL DEFAULT 1,
    password VARCHAR(255),
    salt VARCHAR(255) NOT NULL DEFAULT ''
);

CREATE TABLE stores (
    id INT AUTO_INCREMENT PRIMARY KEY,
    store_name VARCHAR(100) NOT NULL,
    store_description VARCHAR(255),
    store_status VARCHAR(20)
);

CREATE TABLE departments (
    id INT AUTO_INCREMENT PRIMARY KEY,
    department_name VARCHAR(100) NOT NULL,
    department_code VARCHAR(10) NOT NULL UNIQUE,
    department_status VARCHAR(20),
    allow_commissions TINYINT(1) NOT NULL DEFAULT 0,
    track_sales TINYINT(1) NOT NULL DEFAULT 0
);

-- A NULL department_id maps the user to the whole store: a store manager.
CREATE TABLE user_store_departments (
    user_id INT NOT NULL,
    store_id INT NOT NULL,
    department_id INT NULL,
    modified_by INT,
    date_modified DATETIME
);

CREATE TABLE roles (
    id INT AUTO_INCREMENT PRIMARY KEY,
    role_name VARCHAR(50) NOT NULL UNIQUE,
    department_mapping VARCHAR(100),
    is_store_specific TINYINT(1) NOT NULL DEFAULT 0
);

CREATE TABLE user_roles (
    user_id INT NOT NULL,
    role_id INT NOT NULL,
    PRIMARY KEY (user_id, role_id)
);

CREATE TABLE permissions (
    id INT AUTO_INCREMENT PRIMARY KEY,
    permission_name VARCHAR(100) NOT NULL UNIQUE,
    permitted_roles VARCHAR(255)
);

INSERT INTO departments(department_name, department_code, department_status, allow_commissions, track_sales) VALUES
    ('Vehicle', 'VHS', 'Active', 1, 0),
    ('F&I', 'FI', 'Active', 1, 0),
    ('Accounting', 'ACT', 'Active', 0, 0),
    ('CIT', 'CIT', 'Active', 0, 0),
    ('Payroll', 'PR', 'Active', 0, 0),
    ('General Merchandise', 'GM', 'Active', 0, 1),
    ('Service', 'SRV', 'Active', 0, 1),
    ('Parts OTC', 'POTC', 'Active', 0, 1),
    ('Online', 'ONL', 'Active', 0, 1),
    ('Technician', 'TCH', 'Active', 0, 1);

INSERT INTO roles(role_name, department_mapping, is_store_specific) VALUES
    ('Admin', NULL, 0),
    ('StoreManager', NULL, 0),
    ('LeaderboardViewer', 'GM,POTC,SRV,ONL,TCH', 1),
    ('VehicleSalesManager', 'VHS', 1),
    ('CITViewer', 'ACT,CIT,VHS,FI', 1),
    ('CITEditor', 'CIT', 1),
    ('AccountingViewer', 'ACT', 1),
    ('CommissionViewer', 'PR', 1),
    ('SalesCommissionManager', 'PR', 1),
    ('FinanceCommissionManager', 'PR', 1),
    ('InventoryManager', 'GM', 1),
    ('ServiceViewer', 'SRV', 1),
    ('PartsViewer', 'POTC', 1),
    ('OnlineViewer', 'ONL', 1);

INSERT INTO permissions(permission_name, permitted_roles) VALUES
    ('UM_CanView', 'Admin,StoreManager'),
    ('UM_CanAssignDept', 'Admin,StoreManager'),
    ('EM_CanView', 'Admin'),
    ('EM_CanManageSalesCommissions', 'Admin'),
    ('EM_CanManageFinanceCommissions', 'Admin'),
    ('DS_CanViewLeaderboard', 'Admin'),
    ('DS_CanViewUpdate', 'Admin'),
    ('VHS_CanViewSalesEntry', 'Admin'),
    ('VHS_CanViewManagerReport', 'Admin'),
    ('VHS_CanViewSalesLeaderboard', 'Admin'),
    ('VHS_CanViewFinanceLeaderboard', 'Admin'),
    ('VHS_CanViewGPDetails', 'Admin'),
    ('VHS_CanEditGPDetails', 'Admin'),
    ('CIT_CanView', 'Admin'),
    ('CIT_CanEdit', 'Admin'),
    ('COMM_CanViewReport', 'Admin'),
    ('COMM_CanViewDrilldown', 'Admin'),
    ('RN_CanView', 'Admin'),
    ('INV_CanView', 'Admin'),
    ('INV_CanViewMTDEntry', 'Admin'),
    ('INV_CanEditMTDEntry', 'Admin'),
    ('INV_CanManageCategory', 'Admin'),
    ('INV_CanViewBatchEntry', 'Admin'),
    ('INV_CanEditBatchEntry', 'Admin'),
    ('INV_CanViewDEFCON', 'Admin'),
    ('OTB_CanViewCategoryReport', 'Admin'),
    ('OTB_CanViewGroupReport', 'Admin'),
    ('OTB_CanViewSummaryReport', 'Admin'),
    ('ACT_CanView', 'Admin'),
    ('SRV_CanView', 'Admin'),
    ('POTC_CanView', 'Admin'),
    ('ONL_CanView', 'Admin');

DELIMITER //

CREATE PROCEDURE GetStores()
BEGIN
    SELECT id, store_name, store_description, store_status FROM stores ORDER BY store_name;
END //

CREATE PROCEDURE GetDepartments()
BEGIN
    SELECT id, department_name, department_code, department_status, allow_commissions, track_sales
    FROM departments ORDER BY id;
END //

DELIMITER ;
